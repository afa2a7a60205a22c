/*
 * Sends replay recordings and feedback to servers as form posts, and fetches replays, the privacy
 * policy and the notice text, reporting each download through the ResponseMessage callback.
 * Uploads build a WWWForm and run UploadFileCo, which on error sends a DelayReport to the game
 * server and posts the same form once more. Downloads run DownloadFileCoroutine on BestHTTP,
 * polling every 0.1 s until the request reaches an end state, then pass either an empty string
 * with a table or "-1" with null. All downloads share the single ResponseMessage field, so a
 * caller sets it before starting a download, and a successful delivery clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using System;

/// <summary>
/// Www file handle. 向服务器上传文件
/// </summary>
public class WWWFileHandle : MonoBehaviour
{
    /// <summary>
    /// Receives an empty string with the result table on success, or "-1" with null on failure;
    /// download coroutines set it to null after a successful delivery.
    /// </summary>
    public ResponseMessage ResponseMessage = null;

    public WWWFileHandle()
    {
    }

    /// <summary>
    /// Posts the form and waits for it to finish; an empty or null error ends the coroutine,
    /// otherwise a second post follows, and the coroutine ends when that post completes, whatever
    /// its result.
    /// </summary>
    IEnumerator UploadFileCo(string url, WWWForm postForm)
    {

        WWW upload = new WWW(url, postForm);
        yield return upload;

        if (upload.error != null && upload.error.Length > 0)
        {               //上传错误  进行第二次上传
            Debug.Log("UploadFileCo:" + upload.error);

            //上传录像错误记录
            SprotoType.DelayReport.request request = new SprotoType.DelayReport.request();
            // The report carries one DelayInfo entry with fixed values, sent before the retry
            // starts.
            request.delays = new List<SprotoType.debug.DelayInfo>();
            SprotoType.debug.DelayInfo m_DelayInfo = new SprotoType.debug.DelayInfo();
            m_DelayInfo.dtype = 5;
            m_DelayInfo.dvalue = 1;
            request.delays.Add(m_DelayInfo);
            GameApp.SendToServer(request, Protocol.DelayReport.Tag);
            WWW uploadAgain = new WWW(url, postForm);
            yield return uploadAgain;
        }
    }

    /// <summary>
    /// Appends the value directly to the download setting, with no query string, and treats a body
    /// of exactly "-1" as failure; any other body is parsed as a Lua table once for the log and
    /// again for the callback.
    /// </summary>
    IEnumerator DownloadFileCo(string value)
    {
        WWW upload = new WWW(CommonSettings.ReplayDownloadURL + value);
        yield return upload;

        while (!upload.isDone)
        {                             //  如果不是文件下完了的话
            yield return new WaitForSeconds(0.1f);
        }

        if (upload.text.Equals("-1"))          //下载失败
        {
            ResponseMessage("-1", null);
        }
        else
        {
            Debug.Log("下载录像" + XDataExchange.Lua.GetTable(upload.text));
            ResponseMessage(string.Empty, XDataExchange.Lua.GetTable(upload.text));
        }
        this.ResponseMessage = null;
    }

    /// <summary>
    /// The upload setting may hold several addresses joined by '*', and ReplayIDHash picks one from
    /// the replay id and the address count, so the recording goes to a single server.
    /// </summary>
    public void UploadReplay(string nickName, string id, XTable message)    //录像上传
    {
        string[] uploadUrlStr = CommonSettings.ReplayUploadURL.Split(new char[] { '*' });   //分割多个上传地址  根据ID进行Hash
        int index = GameApp.ReplayIDHash(id, uploadUrlStr.Length);
        Debug.Log("上传地址:" + uploadUrlStr[index] + "上传录像" + XDataExchange.Lua.GetString(message));

        // With one address, Split returns the whole setting, so both branches post to the same
        // URL; with "A*B" and index 1 the form goes to "B".
        if (uploadUrlStr.Length <= 1)    //有几个上传服务器
        {
            WWWForm post = new WWWForm();
            post.AddField("Id", id);
            post.AddField("Name", nickName);
            // The message table is serialized to a string so it can travel as a form field.
            post.AddField("Video", XDataExchange.Lua.GetString(message));        //变成字符串
            post.AddField("Version", GameApp.BattleSystem.Recorder.RecordVersion);
            StartCoroutine(UploadFileCo(CommonSettings.ReplayUploadURL, post));
        }
        else
        {
            WWWForm post = new WWWForm();
            post.AddField("Id", id);
            post.AddField("Name", nickName);
            post.AddField("Video", XDataExchange.Lua.GetString(message));
            post.AddField("Version", GameApp.BattleSystem.Recorder.RecordVersion);
            StartCoroutine(UploadFileCo(uploadUrlStr[index], post));
        }
    }


    /// <summary>
    /// Posts Id, Name and Content to the feedback address, with the same single retry on error as
    /// replay uploads.
    /// </summary>
    public void UploadFeedback(string nickName, string id, string content)    //发送意见反馈
    {
        WWWForm post = new WWWForm();
        post.AddField("Id", id);
        post.AddField("Name", nickName);
        post.AddField("Content", content);
        StartCoroutine(UploadFileCo(CommonSettings.FeedBackURL, post));
    }




    /// <summary>
    /// Chooses the server the same way UploadReplay does and asks for the replay with its id and
    /// the recorder version, so an upload and a download of the same id use matching index logic.
    /// </summary>
    public void DownloadReplay(string id)
    {
        //录像下载地址
        string[] uploadUrlStr = CommonSettings.ReplayDownloadURL.Split(new char[] { '*' });
        int index = GameApp.ReplayIDHash(id, uploadUrlStr.Length);      //根据录像ID  Hash值
        Debug.Log("下载录像地址" + uploadUrlStr[index]);
        
        string url;
        if (uploadUrlStr.Length <= 1)
        {
            // With setting "A*B" and index 1 the other branch yields
            // "B?Version=<version>&Id=<id>"; here the whole single-address setting is the base.
            url = CommonSettings.ReplayDownloadURL + "?Version=" + GameApp.BattleSystem.Recorder.RecordVersion + "&Id=" + id;       
        }
        else
        {
            url =  uploadUrlStr[index]+ "?Version=" + GameApp.BattleSystem.Recorder.RecordVersion + "&Id=" + id;
        }
        Debug.Log("下载路径" + url);
        // Passing true makes DownloadFileCoroutine parse the body as a Lua table instead of
        // wrapping it as plain text.
        StartCoroutine(DownloadFileCoroutine(url, true));
    }

    public void LoadPrivacyPolicy()   //加载客户端隐私协议
    {
        // The body is delivered as plain text under the "Content" key.
        StartCoroutine(DownloadFileCoroutine(CommonSettings.PrivacyPolicyURL));
    }

    public void LoadNotice() //加载公告
    {
        // The notice address comes from a function invoked by name through GameApp and is cast to
        // string.
        StartCoroutine(DownloadFileCoroutine((string)GameApp.InvokeFunction("GetNoticeUrl")));
    }

    /// <summary>
    /// Like DownloadFileCo but takes any URL and wraps the raw text under "Content" rather than
    /// parsing it.
    /// </summary>
    IEnumerator DownloadFile(string url)
    {
        Debug.Log("URL : " + url);
        WWW www = new WWW(url);
        yield return www;
        while (!www.isDone)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (www.text.Equals("-1"))          //下载失败
        {
            ResponseMessage("-1", null);
        }
        else
        {
            XTable table = new XTable();
            table["Content"] = www.text;
            ResponseMessage(string.Empty, table);
        }
        this.ResponseMessage = null;
    }


    /*
     * UploadFileCoroutine   第一个参数  url 字符串 第二个参数 上传上去的 数据
     */
    IEnumerator UploadFileCoroutine(string url, byte[] data)
    {
        // Sends the byte array as the raw POST body; only a Finished state is handled, so errors,
        // aborts and timeouts end the coroutine without a log line, and the callback is never
        // touched.
        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post);
        request.RawData = data;
        request.Send();
        // Polling relies on the end states of HTTPRequestStates comparing at or above Finished.
        while (request.State < BestHTTP.HTTPRequestStates.Finished)
        {
            yield return new WaitForSeconds(0.1f);
        }

        switch (request.State)
        {    // Process the finished request
            case BestHTTP.HTTPRequestStates.Finished:
                if (request.Response.IsSuccess)
                {
                    Debug.Log(request.Response.DataAsText);
                }

                else
                {
                    Debug.Log("Upload response failed.");
                }
                break;
        }
    }

    // 通用下载程序
    IEnumerator DownloadFileCoroutine(string url, bool replayFile = false)
    {
       // Send returns the same request, so it can be stored and polled below.
       BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(url), HTTPMethods.Get).Send();

        while (request.State < BestHTTP.HTTPRequestStates.Finished)
        {
            yield return new WaitForSeconds(0.1f);
        }

        string err = string.Empty;
        // Stays false unless a successful response with a non-empty body other than "-1" arrives.
        bool success = false;

        switch (request.State)
        {    // Process the finished request
            case BestHTTP.HTTPRequestStates.Finished:
                if (request.Response.IsSuccess)        //返回true表示成功
                {
                    err = string.Format("AssetBundle downloaded! Loaded from local cache: {0}", request.Response.IsFromCache.ToString());

                    string inputValue = request.Response.DataAsText;

                    // An empty body or "-1" leaves success false, which leads to the "-1" callback
                    // at the end.
                    if (!string.IsNullOrEmpty(inputValue))
                    {
                        if (!inputValue.Equals("-1"))          //"-1" 表示下载失败
                        {
                            success = true;
                            XTable table = null;
                            if (replayFile)
                            {
                                table = XDataExchange.Lua.GetTable(inputValue);
                                Debug.Log("下载录像" + table);
                            }
                            else
                            {
                                table = new XTable();
                                table["Content"] = inputValue;
                            }
                            if (ResponseMessage != null)
                            {
                                ResponseMessage(string.Empty, table);
                            }
                            // Clearing here means the next download needs a new callback, and it
                            // keeps the final failure check from firing for this request.
                            this.ResponseMessage = null;
                        }
                    }
                }
                else
                {
                    // A finished request with a non-success status is logged with its code,
                    // message and body text and then counts as a failure.
                    err = string.Format("Request finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                                            request.Response.StatusCode,
                                            request.Response.Message,
                                            request.Response.DataAsText);
                    Debug.LogWarning(err);
                }
                break;


                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case BestHTTP.HTTPRequestStates.Error:
                err = "Request Finished with Error! " + (request.Exception != null ? (request.Exception.Message + "\n" + request.Exception.StackTrace) : "No Exception");
                Debug.LogError(err);
                break;

                // The request aborted, initiated by the user.
            case BestHTTP.HTTPRequestStates.Aborted:
                err = "Request Aborted!";
                Debug.LogWarning(err);
                break;

                // Connecting to the server is timed out.
            case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
                err = "Connection Timed Out!";
                Debug.LogError(err);
                break;

                // The request didn't finished in the given time.
            case BestHTTP.HTTPRequestStates.TimedOut:
                err = "Processing the request Timed Out!";
                Debug.LogError(err);
                break;
        }

        // Every non-success path (error status, error, abort, either timeout, empty or "-1" body)
        // reports "-1" once if a callback is set, and the callback is left in place.
        if (!success && ResponseMessage != null)     
        {
            ResponseMessage("-1", null);
        }
    }
}
