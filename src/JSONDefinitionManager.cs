/*
 * Reads JSON text through TXTLoader and turns it into lookup tables. One static method builds
 * id-to-AudioClip maps for music and sound, plus a shared id-to-resource-name map. The other
 * returns the parsed dialogue tree as it is. Each call loads and parses the text again.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class JSONDefinitionManager : MonoBehaviour
{
    /// <summary>
    /// Only the top-level keys "music" and "sound" are read, each an object mapping an id to a
    /// resource name. For example "jump": "boing" under sound loads Audio/SFX/boing from Resources
    /// and also stores d_keys["jump"] = "boing". A missing clip, or one that isn't an AudioClip, is
    /// stored as null.
    /// </summary>
    public static void LoadAudioClipsJSON(string AudioJson, out Dictionary<string, AudioClip> d_music, out Dictionary<string, AudioClip> d_sound, out Dictionary<string, string> d_keys)
    {
        //CREATE DICTIONARY SO WE ADD ID /AUDIOCLIP
        Dictionary<string, AudioClip> dictionary_music = new Dictionary<string, AudioClip>();
        Dictionary<string, AudioClip> dictionary_sound = new Dictionary<string, AudioClip>();
        Dictionary<string, string> keys_data = new Dictionary<string, string>();

        //LOAD MY JSON 
        string JSON_File = TXTLoader.LoadAudioTXT(AudioJson);
        //TRANSFORM IT TO DICTIONARY FOR MANIPULATE IT
        Dictionary<string, object> helper = new Dictionary<string, object>();

        // Empty text leaves helper as an empty dictionary, so both lookups fail and all three
        // outputs come back empty, not null.
        if (JSON_File != string.Empty)
        {
            helper = (Dictionary<string, object>)Json.Deserialize(JSON_File);
        }

        object Helper_Object = new object();
        //IF SUCCESS GET DATA
        if (helper.TryGetValue("music", out Helper_Object))
        {
            Dictionary<string, object> dict_help = Helper_Object as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> pair in dict_help)
            {
                string ss = pair.Value.ToString();
                dictionary_music.Add(pair.Key.ToString(), Resources.Load("Audio/Music/" + ss) as AudioClip);

                // keys_data is shared by both sections, so an id under both music and sound makes
                // Add throw on the second.
                keys_data.Add(pair.Key.ToString(), ss);
            }
        }


        if (helper.TryGetValue("sound", out Helper_Object))
        {
            Dictionary<string, object> dict_help = Helper_Object as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> pair in dict_help)
            {
                string ss = pair.Value.ToString();
                dictionary_sound.Add(pair.Key.ToString(), Resources.Load("Audio/SFX/" + ss) as AudioClip);

                keys_data.Add(pair.Key.ToString(), ss);
            }
        }

        d_music = dictionary_music;
        d_sound = dictionary_sound;
        d_keys = keys_data;


    }

    public static void LoadGameDialogues(string jsonName, out Dictionary<string, object> dialogues)
    {
        string JSON_File = TXTLoader.LoadAudioTXT(jsonName);
        //TRANSFORM IT TO DICTIONARY FOR MANIPULATE IT

        if (string.IsNullOrEmpty(JSON_File))
        {
            dialogues = null;
        }
        else
        {
            dialogues = (Dictionary<string, object>)Json.Deserialize(JSON_File);
        }
    }
}
