/*
 * Activates one of three tool objects chosen by App.MgrData.m_DinosaurNum (1 or 4 picks the first,
 * 2 or 5 the second, 3 or 6 the third) and waits for an object named "ToolsTrigger". Touching the
 * tool disables its collider, shows the cordon, starts the scooter or unicycle pickup on the
 * Dinosaur and hides the tool after 1.4 seconds. Touching the cordon ends that tool mode and puts
 * the tool back, ready for another pickup.
 */
using UnityEngine;

public class ScooterForDinosaur : MonoBehaviour {
	Dinosaur _dinosaur;
	public DinosaurToolsKind _dinosaurToolsKind;
	public GameObject[] tools;
	GameObject m_Tools;
	public GameObject toolsCordon;
	SpriteRenderer[] scooterSprites;

	void Start() {
		int dinonsaurNum = App.MgrData.m_DinosaurNum;
		if (dinonsaurNum == 1 || dinonsaurNum == 4) {
			m_Tools = tools[0];
		} else if (dinonsaurNum == 2 || dinonsaurNum == 5) {
			m_Tools = tools[1];
		} else if (dinonsaurNum == 3 || dinonsaurNum == 6) {
			m_Tools = tools[2];
		}
		m_Tools.SetActive (true);
	
		Collider2DEvent.Get(m_Tools).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other) {
			if (other.name == "ToolsTrigger") {
				m_Tools.GetComponent<Collider2D>().enabled = false;
				// _dinosaur is assigned only here, and the cordon is activated only here, so the
				// cordon handler always follows a pickup.
				_dinosaur = other.transform.parent.parent.GetComponent<Dinosaur>();
				toolsCordon.SetActive(true);
				if (_dinosaurToolsKind == DinosaurToolsKind.StandScooter) {
					StartCoroutine (_dinosaur.GetScooterTools(m_Tools.transform.position));
				} else {
					StartCoroutine (_dinosaur.GetUnicycleTools(m_Tools.transform.position));
				}
				App.MgrTool.YieldMethod(1.4f, delegate () {
					m_Tools.SetActive(false);
				});
			}
		};
		
		Collider2DEvent.Get(toolsCordon).Event_TriggerEnter2D += delegate (GameObject go, Collider2D other) {
			if (other.name == "ToolsTrigger") {
				if (_dinosaurToolsKind == DinosaurToolsKind.StandScooter) {
					StartCoroutine(_dinosaur.ScooterToolsEnd());
				} else {
					_dinosaur.UnicycleToolsEnd();
				}
				toolsCordon.SetActive(false);
				m_Tools.SetActive (true);
				m_Tools.GetComponent<Collider2D>().enabled = true;
			}
		};
	}
}
