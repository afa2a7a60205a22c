-- The version of the shipped data; the client sends it to the server as its config version.
function GetVersion()
    return "1.0.0"
end
