function GetVersion()
  return "1"
end
