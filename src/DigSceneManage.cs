/*
 * Spawns the dig dinosaur chosen by App.MgrData.m_DinosaurNum and slides the box into view. When
 * haveNight is set, day or night visuals are picked from the same number. GotoAssemblyScene slides
 * the box out and loads toSceneName, passing 0.8 s, the same length as the slide.
 */
using UnityEngine;

public class DigSceneManage : MonoBehaviour 
{
	public GameObject m_Box;
	public GameObject[] digDinosaur;

	public bool haveNight = false;

	public Color daySkyColor;
	public Color nightSkyColor;

	public GameObject dayBackGround;
	public GameObject nighBackGround;

	public string toSceneName = "Gobi_E_04";

	void Start () 
	{
		// The number is 1-based: 1 selects element 0, and 0 or a value past the array length
		// throws.
		Instantiate (digDinosaur [App.MgrData.m_DinosaurNum - 1]);

		MyTween.PositionPlay (m_Box, 0.8f, new Vector3 (0, -7, 0), UITweener.Method.EaseInOut);
		App.MgrAudio.Play("appear_1", false, 1, 1);

		if(!haveNight)return;

		// Numbers above 3 get the day sky and full-white tint. Lower ones get the night sky, and a
		// 0.7 gray tint dims the box and its first child.
		if(App.MgrData.m_DinosaurNum > 3)
		{
			m_Box.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
			m_Box.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
			
			Camera.main.backgroundColor = daySkyColor;
			dayBackGround.SetActive (true);
		}
		else
		{
			m_Box.GetComponent<SpriteRenderer> ().color = new Color (0.7f, 0.7f, 0.7f, 1);
			m_Box.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (0.7f, 0.7f, 0.7f, 1);
			
			Camera.main.backgroundColor = nightSkyColor;
			nighBackGround.SetActive (true);
		}
	}

	public void GotoAssemblyScene()
	{
		MyTween.PositionPlay (m_Box, 0.8f, new Vector3 (0, -11, 0), UITweener.Method.EaseInOut);
		App.MgrAudio.Play("appear_2", false, 1, 1);
	
		App.MgrLevel.Load (toSceneName, 0.8f, LoadType.LoadingCacheStreamFadeInAsync);
	}


}
