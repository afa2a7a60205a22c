/*
 * Handles two server-driven debug tasks. Lua output messages from the server are formatted, kept
 * in ListStr and passed to any OnLuaOutEvt subscriber. VisitRawTown walks a comma-separated list
 * of player ids one request at a time: each VisitRawTown response is saved to disk and then
 * triggers the request for the next id, until the list ends.
 */
using System;
using System.Collections.Generic;
using SprotoType;
using Sproto;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

public class GMSystem : KernelSystem
{
    public static Action<string> OnLuaOutEvt;
    public List<string> ListStr = new List<string>();

    public GMSystem()
    {
    }
    public bool Init()
    {
        return true;
    }

    public void Update(float dt)
    {
    }

    public void Quit()
    {
    }

    public void OnSC_LuaOut(SprotoTypeBase message)
    {
        var request = (SprotoType.LuaOut.request)message;
        string str = string.Format("Type:{0} str:{1}", request.otype, request.out_str);
        ListStr.Add(str);
        if (OnLuaOutEvt != null) OnLuaOutEvt(str);
    }

    class TownData
    {
        public long uid;
        public string data;
    }
    /// <summary>
    /// Shared by VisitRawTown and On_SCVisitRawTown: the id list and the position of the request in
    /// flight.
    /// </summary>
    string[] playerIDS;
    int playerIDIndex;
    public void VisitRawTown(string uids)
    {
        if (string.IsNullOrEmpty(uids))
            return;
        playerIDS = uids.Split(',');
        if (playerIDS.Length == 0)
            return;
        playerIDIndex = 0;
        int id;
        if (int.TryParse(playerIDS[playerIDIndex], out id))
        {
            SendVisitRawTown(id);
        }       
        
    }

    void SendVisitRawTown(int playerID)
    {
        GameApp.SendToServer(new SprotoType.VisitRawTown.request
        {
            uid = playerID,
        }, Protocol.VisitRawTown.Tag);
    }

    public void On_SCVisitRawTown(SprotoTypeBase message)
    {
        var sc = message as SprotoType.VisitRawTown.response;
        if (sc == null)
            return;      
        SerializeTown(sc);
        playerIDIndex++;
        if(playerIDIndex == playerIDS.Length)
        {
            Debug.Log("complete load " + playerIDS.Length + " town");
            return;
        }
        int id;
        // If the next id does not parse as an int, nothing is sent and the walk stops at that
        // entry.
        if (int.TryParse(playerIDS[playerIDIndex], out id))
        {
            SendVisitRawTown(id);
        }
        
    }

    public void  SerializeTown(SprotoType.VisitRawTown.response sc)
    {
        
        
        // Writes the encoded town as Base64 inside a JSON object with its uid, to a file named by
        // that uid under a fixed directory, replacing any earlier file.
        byte[] townBinary = sc.town.encode();

        TextWriter tw = new StreamWriter("d:\\town\\" + sc.town.uid, false, Encoding.UTF8);
        TownData data = new TownData();
        data.uid = sc.town.uid;
        data.data = System.Convert.ToBase64String(townBinary, Base64FormattingOptions.None);
        string json = LitJson.JsonMapper.ToJson(data);
        tw.Write(json);
        tw.Close();
        
    }
}
