/*
 * Turns JSON reply text into typed objects for listeners. pasterDataResponse renames numeric keys,
 * splits the res array and enqueues each entry under the queue's lock; Update dequeues one entry
 * per frame once the static GameReady flag is set, and ProgressResponse checks its code, looks up
 * the type registered for its Mid and raises OnParseDataComplete or OnParseDataError. A type must
 * be registered with RegisterMid before its replies arrive, or successful replies for that Mid are
 * dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Socket connection for mobile phone
/// </summary>
public class UDPConnection : BaseUDPConnection
{
    public delegate void ParseDataComplete(int MID, object data);
    /// <summary>
    /// Starts with an empty delegate so raising it with no subscribers does not throw.
    /// </summary>
    public event ParseDataComplete OnParseDataComplete = delegate { };

    public delegate void ParseDataError(int code, int MID, object msg);
    public event ParseDataError OnParseDataError = delegate { };

    private Dictionary<int, System.Type> MapMidType;

    public static bool GameReady;

    public Queue ListRespone;

    public UDPConnection()
    {
        MapMidType = new Dictionary<int, System.Type>();
        ListRespone = new Queue();

    }
    public void Start()
    {
        // Replaces Json.NET's global defaults, so every later JsonConvert call in the process uses
        // these converters and Populate.
        JsonConvert.DefaultSettings = () => new JsonSerializerSettings
        {
            Converters = WanzyeeStudio.JsonNetUtility.defaultSettings.Converters,
            DefaultValueHandling = DefaultValueHandling.Populate
        };
    }

    public void Update()
    {
        // At most one entry is handled per frame; the Count check outside the lock is only a fast
        // path, the dequeue happens under it.
        if (ListRespone.Count > 0 && GameReady)
        {
            lock (ListRespone.SyncRoot)
            {
                object data = ListRespone.Dequeue();
                ProgressResponse(data);
            }
        }
    }

    public override void pasterDataResponse(string response)
    {
        for (int i = 0; i < 200; i++)
        {
            // Keys "0" to "199" become "_0" to "_199" to match fields such as CodeResponse._0,
            // e.g. "9":0 becomes "_9":0; the colon in the pattern limits this to keys unless a
            // string value holds the same text.
            response = response.Replace("\"" + i + "\":", "\"_" + i + "\":");
        }

        RootResponse root = JsonConvert.DeserializeObject<RootResponse>(response);

        for (int i = 0; i < root.res.Count; i++)
        {
            // Replies come on the read thread while Update dequeues on the main thread.
            lock (ListRespone.SyncRoot)
            {
                ListRespone.Enqueue(root.res[i]);
            }
        }
    }

    private void ProgressResponse(object data)
    {
        // Each res entry was read as an untyped object; its ToString gives JSON text, parsed again
        // first into CodeResponse and then into the registered type.
        CodeResponse code = JsonConvert.DeserializeObject<CodeResponse>(data.ToString());

        int iCode = code.Code;
        switch (iCode)
        {
            case NetworkKey.RESPONSE_SUCCESS:
                int iopCode = code.Mid;
                try
                {
                    // A success reply whose Mid has no registered type is ignored without raising
                    // any event.
                    if (MapMidType.ContainsKey(iopCode))
                    {
                        System.Type responseType = MapMidType[iopCode];
                        object Response = JsonConvert.DeserializeObject(data.ToString(), responseType);
                        OnParseDataComplete(iopCode, Response);
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions from parsing or from OnParseDataComplete handlers are reported
                    // with the reply's code, its Mid and the exception text.
                    OnParseDataError(code.Code, iopCode, ex.ToString());
                }
                break;
            case NetworkKey.RESPONSE_ERROR:
            case NetworkKey.RESPONSE_OTHER:
                OnParseDataError(code.Code, code.Mid, code.Msg);
                break;
            default:
                OnParseDataError(code.Code, code.Mid, code.Msg);
                break;
        }
    }

    public void RegisterMid<T>(int mid) where T : AbsResponse
    {
        // Dictionary.Add throws ArgumentException if the Mid is already registered, so call
        // UnRegisterMid first to replace a type.
        MapMidType.Add(mid, typeof(T));
    }

    public void UnRegisterMid(int MID)
    {
        if (MapMidType.ContainsKey(MID))
        {
            MapMidType.Remove(MID);
        }
    }
}
