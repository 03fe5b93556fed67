/*
 * Keeps string key-value preferences in a static dictionary that is written to a binary file under
 * the persistent data path, and reads fall back to Unity PlayerPrefs for keys the dictionary
 * lacks. The static constructor fills the dictionary once: from that file if it exists, otherwise
 * from the Android PlayerPrefs XML, otherwise by copying listed PlayerPrefs keys. Setters mark the
 * dictionary as changed only when a value is new or different, and the loop started by Update
 * saves it at most once per autoSaveTime while a change is pending. DeleteKey and DeleteAll act on
 * both stores.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;
using System.Xml;

public static class FilePrefs
{
	/// <summary>
	/// Every value is held as a string; the typed getters and setters parse and format it.
	/// </summary>
	static Dictionary<string,string> dicFilePrefs = new Dictionary<string, string>();
	const string filename = "filePrefs.fps";
	const string tempfilename = "tempfilePrefs.fps";
	const string backupfilename = "backupfilePrefs.fps";
	/// <summary>
	/// Set by a setter that adds or changes a key, and cleared by the autosave loop after it saves.
	/// </summary>
	static bool changeValue = false;
	/// <summary>
	/// Seconds the autosave loop waits between checks.
	/// </summary>
	const float autoSaveTime = 1;
	#region FilePrefs

	static FilePrefs()
	{
		if(File.Exists(Application.persistentDataPath + "/" + filename))
		{
			FileStream fs = File.Open(Application.persistentDataPath + "/" + filename, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			
			try
			{
				// File layout is an entry count followed by that many key and value strings, in
				// the order Save writes them.
				int num = br.ReadInt32();
				for (int i = 0; i < num; i++)
				{
					string key = br.ReadString();
					string value = br.ReadString();
					
					// A repeated key makes Add throw, which ends the read at that entry through
					// the catch below.
					dicFilePrefs.Add(key, value);
				}
			}
			catch(Exception e)
			{
				// A truncated or corrupt file keeps the entries read before the fault.
				Debug.Log(e);
			}
			br.Close();
		}
        else if (Application.platform == RuntimePlatform.Android)
        {
            string filename = string.Format("{0}.v2.playerprefs.xml", Application.bundleIdentifier);
            string path = string.Format("/data/data/{0}/shared_prefs/{1}", Application.bundleIdentifier, filename);
            if (File.Exists(path))
            {
                XmlReader reader = XmlReader.Create(path);
                XmlDocument document = new XmlDocument();
                document.Load(reader);
                reader.Close();
    
                // Selects the root map element of the shared preferences document; each child is
                // one entry whose element name gives its type.
                XmlNodeList nodeList = document.SelectNodes("map");
                foreach(XmlNode node in nodeList)
                {
                    foreach(XmlNode child in node.ChildNodes)
                    {
                        if (child.Name.Contains("string"))
                        {
                            string name = (child as XmlElement).GetAttribute("name");
                            SetString(name, child.InnerText);
                        }
                        else if (child.Name.Contains("int"))
                        {
                            string name = (child as XmlElement).GetAttribute("name");
                            SetInt(name, int.Parse((child as XmlElement).GetAttribute("value")));
                        }
                        else if (child.Name.Contains("float"))
                        {
                            string name = (child as XmlElement).GetAttribute("name");
                            // Float attributes are parsed with the invariant culture, so a decimal
                            // point reads the same whatever the device locale.
                            SetFloat(name, float.Parse((child as XmlElement).GetAttribute("value"), System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }
		else
		{
			// Only the keys PlayerPrefsKeys lists are copied, and each helper below skips a key
			// PlayerPrefs does not hold.
			PlayerPrefsKeys pc = new PlayerPrefsKeys();
			
			foreach(string fkey in pc.GetfloatKeys())
			{
				GetFloatValue(fkey);
			}
			
			foreach(string fkey in pc.GetintKeys())
			{
				GetIntValue(fkey);
			}
			
			foreach(string fkey in pc.GetstringKeys())
			{
				GetStringValue(fkey);
			}
			
		}
		
	}
	
	static void GetIntValue(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			int value = PlayerPrefs.GetInt(key);
			
			SetInt(key, value);
		}
	}
	
	static void GetFloatValue(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			float value = PlayerPrefs.GetFloat(key);
			
			SetFloat(key, value);
		}
	}
	
	static void GetStringValue(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			string value = PlayerPrefs.GetString(key);
			
			SetString(key, value);
		}
	}
	
	/// <summary>
	/// Starts the autosave loop as a MovementEffects coroutine; each call starts one more loop.
	/// </summary>
	public static void Update()
	{
		MovementEffects.Timing.RunCoroutine(_Update());
	}
	
	static IEnumerator<float> _Update()
	{
		while(true)
		{
			if(changeValue)
			{
				// With an empty dictionary nothing is saved and the flag stays set until entries
				// exist.
				if(dicFilePrefs.Count > 0)
				{
					Save();
					changeValue =false;
				}
			}
			
			yield return MovementEffects.Timing.WaitForSeconds(autoSaveTime);
		}

	}
	
	/// <summary>
	/// A key held in the dictionary is removed and saved at once; any other key is removed only
	/// from PlayerPrefs.
	/// </summary>
	public static  void DeleteKey(string key)
	{
		if(dicFilePrefs.ContainsKey(key))
		{
			dicFilePrefs.Remove(key);
			// The temp file is deleted first; Save then writes a fresh one and copies it over the
			// main file.
			if(File.Exists(Application.persistentDataPath + "/" + tempfilename))
			{
				try
				{
					File.Delete(Application.persistentDataPath + "/" + tempfilename);
				}
				catch(Exception e)
				{
					Debug.Log(e);
				}
			}
			
			Save();
		}
		else
		{
			PlayerPrefs.DeleteKey(key);
		}
	}

	public static float GetFloat(string key)
	{
		return GetFloat(key,0.0F);
	}

	public static float GetFloat(string key, [UnityEngine.Internal.DefaultValueAttribute("0.0F")] float defaultValue)
	{
		string tempvalue = String.Empty;
		// A stored value that fails to parse returns 0, not defaultValue; only a key missing here
		// reaches PlayerPrefs with the caller's default.
		if(dicFilePrefs.ContainsKey(key) &&dicFilePrefs.TryGetValue(key,out tempvalue))
		{
			if( float.TryParse(tempvalue,out defaultValue))
				return defaultValue;
			else
				return 0F;
		}
		else
		{
			return PlayerPrefs.GetFloat(key, defaultValue);
		}
	}
	
	public static int GetInt(string key)
	{
		return GetInt(key,0);
	}

	public static int GetInt(string key, [UnityEngine.Internal.DefaultValueAttribute("0")] int defaultValue)
	{
		string tempvalue = String.Empty;
		if(dicFilePrefs.ContainsKey(key) &&dicFilePrefs.TryGetValue(key,out tempvalue))
		{
			// Same rule as GetFloat: a stored "abc" returns 0 even when defaultValue is 5.
			if(int.TryParse(tempvalue, out defaultValue))
				return defaultValue;
			else 
				return 0;
		}
		else
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}
	}

	public static string GetString(string key)
	{
		return GetString(key, string.Empty);
	}

	public static string GetString(string key, [UnityEngine.Internal.DefaultValueAttribute("\"\"")] string defaultValue)
	{
		string getvalue = string.Empty;
		if(dicFilePrefs.ContainsKey(key) &&dicFilePrefs.TryGetValue(key,out getvalue))
		{
			return getvalue;
		}else
		{
			// Like HasKey, keys that were never copied over are read from PlayerPrefs.
			return PlayerPrefs.GetString(key, defaultValue);
		}
	}

	public static bool HasKey(string key)
	{
		if(dicFilePrefs.ContainsKey(key))
		{
			return true;
		}
		else
		{
			if (PlayerPrefs.HasKey(key))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Serializes the count and then each pair, in the layout the static constructor reads back.
	/// </summary>
	public static void Save()
	{
		MemoryStream ms = new MemoryStream();

		BinaryWriter bw = new BinaryWriter(ms);
		
		bw.Write(dicFilePrefs.Count);
		foreach (KeyValuePair<string,string> kv in dicFilePrefs)
		{
			bw.Write (kv.Key);
			bw.Write (kv.Value);
		}
		 
		// Closing the writer also closes the MemoryStream, but ToArray still returns its contents
		// after close.
		bw.Close();
		ms.Close();
		
		string tempfilenamewithpath = Path.Combine(Application.persistentDataPath, tempfilename);
		string filenamewithpath = Path.Combine(Application.persistentDataPath, filename);
		
		// The bytes go to the temp file first, and that file is then copied over the main file
		// with overwrite on.
		File.WriteAllBytes(tempfilenamewithpath, ms.ToArray());
		File.Copy(tempfilenamewithpath,filenamewithpath,true);
	}
	
	public static void SetFloat(string key, float value)
	{
		if(dicFilePrefs.ContainsKey(key))
		{
			string tempvalue = string.Empty;
			if(dicFilePrefs.TryGetValue(key, out tempvalue) )
			{
				// The stored string is parsed back for the comparison, so setting an equal value
				// leaves changeValue unset and schedules no save.
				if(value != float.Parse(tempvalue))
				{
					changeValue = true;
					dicFilePrefs[key] = value.ToString();
				}
			}
				
		}else
		{
			// A key not yet held always counts as a change.
			changeValue = true;
			dicFilePrefs.Add(key, value.ToString());
		}
	}
	
	public static void SetInt(string key, int value)
	{
		if(dicFilePrefs.ContainsKey(key))
		{
			string tempvalue = String.Empty;
			if(dicFilePrefs.TryGetValue(key, out tempvalue))
			{
					
				if(value != int.Parse(tempvalue))
				{
					changeValue = true;
					dicFilePrefs[key] = value.ToString();
				}
			}
		}else
		{
			changeValue = true;
			dicFilePrefs.Add(key, value.ToString());
		}
		
	}
	
	public static void SetString(string key, string value)
	{
		if(dicFilePrefs.ContainsKey(key))
		{
			string tempvalue = String.Empty;
			
			if(dicFilePrefs.TryGetValue(key, out tempvalue))
			{
				// Plain string comparison; setting the same text again schedules no save.
				if(tempvalue != value)
				{
					changeValue = true;
					dicFilePrefs[key] = value.ToString();
				}
			}
			
		}else
		{
			changeValue = true;
			dicFilePrefs.Add(key, value);
		}
	}
	
	/// <summary>
	/// Clears the dictionary, deletes the main file and wipes PlayerPrefs; the temp file and
	/// changeValue are left as they are.
	/// </summary>
	public static void DeleteAll()
	{
		dicFilePrefs.Clear();
		if(File.Exists(Application.persistentDataPath + "/" + filename))
		{
			try
			{
				File.Delete(Application.persistentDataPath + "/" + filename);
			}
			catch(Exception e)
			{
				Debug.Log(e);
			}
		}
		
		PlayerPrefs.DeleteAll();
	}
	#endregion
	
}
