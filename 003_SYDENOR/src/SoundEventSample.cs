using UnityEngine;

public class SoundEventSample : MonoBehaviour 
{
	private F3Animation ani;
	
	void Awake()
	{
		ani = gameObject.GetComponent<F3Animation>();
	}
	
	/// <summary>
	/// Subscribing here and removing the handler in OnDisable keeps one handler per enable cycle.
	/// </summary>
	void OnEnable()
	{
		if(ani != null)
		{
			ani.soundDelegate += OnSound;
		}
	}
	
	void OnDisable()
	{
		if(ani != null)
		{
			ani.soundDelegate -= OnSound;
		}
	}
	

	void OnSound(string soundFile, int volume)
	{
		Debug.Log("Play Sound Event: " + soundFile);
	}
}
