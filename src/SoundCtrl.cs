/*
 * Plays game audio through three AudioSources that the first getInstance call finds by name in the
 * scene: looped background music, a second source for play-type calls, and a third for one-shot
 * voice clips. The play methods other than personSound build a Resources path from the player's
 * sex and an index or play type. They load and instantiate that clip once, cache it under the path
 * in the shared table, and reuse it on later calls. getInstance must first run while the
 * MusicAudio, SoundAudio and SoundSystemAudio objects exist.
 */
using UnityEngine;
using System.Collections;

public class SoundCtrl
{

	static AudioSource music;
	static AudioSource sound;
	static AudioSource soundSystem;
	static SoundCtrl _instance = null;
	
	/// <summary>
	/// Clip cache keyed by resource path; the Hashtable indexer returns null for an unknown path,
	/// which triggers the load in each play method.
	/// </summary>
	private Hashtable soudHash = new Hashtable();
	public static bool isLocalismLan = false;
	public static SoundCtrl getInstance()
	{
		if (_instance == null)
		{
			_instance = new SoundCtrl();
			music = GameObject.Find ("MusicAudio").GetComponent<AudioSource>();
			sound = GameObject.Find ("SoundAudio").GetComponent<AudioSource>();
			soundSystem = GameObject.Find ("SoundSystemAudio").GetComponent<AudioSource>();
		}
		return _instance;
	}

	public void playBaoPaiSound(int codeIndex,int sex)
	{
		string s = string.Empty;
		// Sex 1 selects the man folder; any other value selects the women folder.
		if(sex ==1)
		{
			s="Sound/mySoundMan/Man_baojing"+codeIndex;
		}
		else
		{
			s="Sound/mySoundWomen/Man_baojing"+codeIndex;
		}

		AudioClip a = soudHash[s] as AudioClip;

		if(a==null)
		{
			a = Object.Instantiate( Resources.Load(s) ) as AudioClip;
			soudHash.Add(s,a);
		}
		soundSystem.clip=a;
		soundSystem.loop=false;
		soundSystem.Play ();
	}


	public void SoundType(int sex,int soundType,ArrayList  ex=null)
	{
		string s=string.Empty;
		int r=0;
		int len=0;
		if(sex==1)
		{
			s="Sound/mySoundMan/";
		}
		else
		{
			s="Sound/mySoundWomen/";	
		}

		// Without ex, r and len stay 0, so type 103 picks Man_sidailiangdui and type 104 picks
		// Man_sandaiyidui.
		if(ex!=null)
		{

			r=((HashtableEx)ex[0]).GetInt ("type");


			len=GlobalDataScript.playerOutCardsHashtableNum;
		}

		// The type code appends the clip name; e.g. sex 2, type 106 and r 5 give
		// Sound/mySoundWomen/Man_dui5. An unlisted type leaves only the folder path.
		switch (soundType) {
		case 0:
			s+="Man_buyao";
			break;
		case 100:
			s+="Man_shunzi";
			break;
		case 101:
			s+="Man_liandui";
			break;
		case 102:
			s+="Man_feiji";
			break;
		case 103:
			if(len==6)
				s+="Man_sidaier";
			else 
				s+="Man_sidailiangdui";
			break;
		case 104:
			if(len==4)
				s+="Man_sandaiyi";
			else 
				s+="Man_sandaiyidui";
			break;
		case 105:
			s+="Man_zhadan";
			break;
		case 106:
			s+="Man_dui"+r;
			break;
		case 107:
			s+="Man_"+r;
			break;
		case 108:
			s+="Man_tuple"+r;
			break;
		}

		AudioClip a = soudHash[s] as AudioClip;

		if(a ==null)
		{
			a = Object.Instantiate( Resources.Load(s) ) as AudioClip;
			soudHash.Add(s,a);
		}
		sound.clip=a;
		sound.Play ();
	}

	
	public void personSound(AudioClip a)
	{
		soundSystem.clip = a;
		soundSystem.loop = false;
		soundSystem.Play();
	}

	public void playMessageBoxSound(int sex, int soundIndex)
	{
		string s = string.Empty;
		if(sex == 1)
		{
			s = "Sound/mySoundMan/man"+soundIndex;
		}
		else
		{
			s = "Sound/mySoundWomen/women"+soundIndex;
		}

		AudioClip a = soudHash[s] as AudioClip;

		if(a ==null)
		{
			a = Object.Instantiate( Resources.Load(s) ) as AudioClip;
			soudHash.Add(s,a);
		}
		soundSystem.clip = a ;
		soundSystem.loop = false;
		soundSystem.Play();
	}

	/// <summary>
	/// Hexes the str to byte array.
	/// </summary>
	/// <returns>The str to byte array.</returns>
	/// <param name="s">S.</param>
	private static byte[] HexStringToByteArray(string s)
	{
		s = s.Replace(" ", string.Empty);
		byte[] buffer = new byte[s.Length / 2];
		for (int i = 0; i < s.Length; i += 2)
			buffer[i / 2] = System.Convert.ToByte(s.Substring(i, 2), 16);
		return buffer;
	}

	public void playBGM()
	{
		string path = "Sound/BGM/BGM";

		AudioClip a = soudHash[path] as AudioClip;

		if(a ==null)
		{
			a = Object.Instantiate( Resources.Load(path) ) as AudioClip;
			soudHash.Add(path,a);
		}
		music.clip = a;
		
		// Only the music source is set to loop; soundSystem is set not to.
		music.loop = true;
		music.Play();
	}

}
