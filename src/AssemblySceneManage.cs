/*
 * Spawns the prefab named by the stored dinosaur name and fades the scene in once it exists, then
 * optionally picks a day or night look.
 */
using UnityEngine;

public class AssemblySceneManage : MonoBehaviour {

	public bool haveNight;

	public GameObject m_Box;

	public Color daySkyColor, nightSkyColor;
	public GameObject dayBackGround,nighBackGround;
	void Start () {

		App.MgrPrefab.Create (null,App.MgrData.m_DinosaurName,(GameObject go)=>{
			FadeScene.FadeIn();
		},PrefabFrom.Auto);

		if (!haveNight)
			return;
		
		// A count of 4 or more gives day; 3 or fewer dims the box and its first child to 70% grey
		// for night.
		if (App.MgrData.m_DinosaurNum > 3) {
			m_Box.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
			m_Box.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
			Camera.main.backgroundColor = daySkyColor;
			dayBackGround.SetActive (true);
		} else {
			m_Box.GetComponent<SpriteRenderer> ().color = new Color (0.7f,0.7f,0.7f, 1);
			m_Box.transform.GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (0.7f,0.7f,0.7f, 1);
			Camera.main.backgroundColor = nightSkyColor;
			nighBackGround.SetActive (true);
		}

	}
	

}
