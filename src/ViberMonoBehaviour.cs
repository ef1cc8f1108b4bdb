/*
 * Runs Viber API calls as coroutines on a persistent GameObject and reports each result through a
 * callback that takes a success flag and a parsed JSON node. Invite, GetProfile and GetFriends
 * each start one POST, while the heartbeat repeats a POST until it is stopped by name. Both
 * C_PostJson overloads send JSON with a Content-Type header. They report false with an empty node
 * on a transport error or a body that is not a JSON object, and true with the decoded object
 * otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ViberMonoBehaviour : MonoBehaviour 
{
    void Start()
    {
        // Keeps the worker, and its running heartbeat, alive across scene loads.
        DontDestroyOnLoad(this);
    }
        
    public void Invite(string id, Action<bool, JsonNode> callback)
    {
        var txtHash = new Hashtable();
        txtHash.Add("#txt", "Let's race on Viber Xtreme Motocross!");
        txtHash.Add("#img", "http://tx3.studio.example/Formated-messages-invite.png");
        txtHash.Add("#caption", "Click to play");

        var postHash = new Hashtable();
        postHash.Add("token", Viber.Token);
        postHash.Add("dest", id);
        postHash.Add("tag", "CommonInviteTag");
        // seq is the low 32 bits of the current tick count made non-negative, so calls made at
        // different ticks get different values.
        postHash.Add("seq", Math.Abs((int)DateTime.UtcNow.Ticks));
        postHash.Add("type", 1);
        postHash.Add("message", txtHash);

        StartCoroutine(C_Invite(MiniJSON.jsonEncode(postHash), callback));
    }
        
    IEnumerator C_Invite(string postData, Action<bool, JsonNode> callback)
    {
        yield return StartCoroutine(
            C_PostJson(Viber.SERVER + "/viberapi/1/send_message", postData, callback));
    }

    public void GetProfile(Action<bool, JsonNode> callback)
    {
        StartCoroutine(C_GetProfile(callback));
    }

    IEnumerator C_GetProfile(Action<bool, JsonNode> callback)
    {
        yield return StartCoroutine(C_PostJson(Viber.SERVER + "/viberapi/1/get_profile", callback));
    }

    public void GetFriends(Action<bool, JsonNode> callback)
    {
        StartCoroutine(C_GetFriends(callback));
    }

    IEnumerator C_GetFriends(Action<bool, JsonNode> callback)
    {
        yield return StartCoroutine(C_PostJson(Viber.SERVER + "/viberapi/1/get_contacts", callback));
    }

    /// <summary>
    /// Stopping first leaves only one heartbeat loop when GrabProfile runs again; both calls use
    /// the name string so that Viber.Logout can stop it too.
    /// </summary>
    public void StartHearthbeat()
    {
        StopCoroutine("C_Hearthbeat");
        StartCoroutine("C_Hearthbeat");
    }

    IEnumerator C_Hearthbeat()
    {   
        // The body is built once, so every beat sends the token that was in use when the loop
        // started, and a new token needs a restart through StartHearthbeat.
        var root = new Hashtable();
        root.Add("token", Viber.Token);
        root.Add("user_id", SystemInfo.deviceUniqueIdentifier);
        root.Add("app_id", 1008);
        var postData = MiniJSON.jsonEncode(root);
        while (true)
        {
            Debug.Log("Viber hearthbeat fired");
            yield return StartCoroutine(C_PostJson(
                Viber.SERVER + "/viberapi/1/on_active_user", 
                postData, null));

            // The wait starts after the response arrives, so beats are 590 seconds plus the
            // request time apart.
            yield return new WaitForSeconds(590.0f);
        }

    }

    IEnumerator C_PostJson(string address, Action<bool, JsonNode> callback)
    {
        // The body holds only the token, placed as is into the JSON text and encoded as ASCII.
        var postJson = "{" + string.Format("\"token\":\"{0}\"", Viber.Token) + "}";
        byte[] postData = Encoding.ASCII.GetBytes(postJson.ToCharArray());
        var headers = new Hashtable();
        headers.Add("Content-Type", "application/json");
        WWW www = new WWW(address, postData, headers);
        yield return www;    
        // On a transport error the callback gets false and an empty node, which sends Viber's
        // handlers into their Logout branch.
        if (!string.IsNullOrEmpty(www.error))
        {           
            Debug.LogWarning(www.error);
            if (callback != null)
                callback(false, new JsonNode());
        }
        else
        {
            if (callback != null)
            {    
                Debug.Log(www.url);
                Debug.Log(www.text);
                object obj = MiniJSON.jsonDecode(www.text);
                // A response that decodes to anything other than a JSON object is reported as
                // failure.
                if (obj is Hashtable)
                {
                    if (callback != null)
                        callback(true, new JsonNode(obj as Hashtable));
                }
                else
                if (callback != null)
                    callback(false, new JsonNode());
            }

        }
    }



    /// <summary>
    /// Sends JSON built by the caller instead of the token-only body, and logs the URL and text
    /// before checking for an error.
    /// </summary>
    IEnumerator C_PostJson(string address, string customPostData, Action<bool, JsonNode> callback)
    {
        byte[] postData = Encoding.ASCII.GetBytes(customPostData);
        var headers = new Hashtable();
        headers.Add("Content-Type", "application/json");
        WWW www = new WWW(address, postData, headers);
        yield return www;    

        Debug.Log(www.url);
        Debug.Log(www.text);

        if (!string.IsNullOrEmpty(www.error))
        {           
            Debug.LogWarning(www.error);
            if (callback != null)
                callback(false, new JsonNode());
        }
        else
        {
            if (callback != null)
            {           
                object obj = MiniJSON.jsonDecode(www.text);
                if (obj is Hashtable)
                {
                    if (callback != null)
                        callback(true, new JsonNode(obj as Hashtable));
                }
                else
                if (callback != null)
                    callback(false, new JsonNode());
            }

        }
    }
}
