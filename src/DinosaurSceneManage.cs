/*
 * Sets up the scene where the player's dinosaur rides out. Only the car icon matching the chosen
 * car is kept. That car and the dinosaur are spawned from names in shared data, the reunite script
 * spawns the other dinosaurs, and the camera pans to the dinosaur after 5.5 seconds. Triggers
 * chain the rest. The car leaving the spawn area starts the dinosaur moving and may show a guide
 * button. The dinosaur reaching the brand moves it right and sends the car icon away.
 */
using UnityEngine;
using System.Collections;

public class DinosaurSceneManage : MonoBehaviour {

    private FollowTarget _cameraFollow;
    public GameObject[] dino_CarObj;
    public Transform d_CarSpawn;
    private Transform d_CarPos;
    private GameObject d_Car;
    private GameObject m_Dinosaur;
    public Transform dinosaurSpawn;
    public GameObject[] carIcon;
    [System.NonSerialized]
    public GameObject m_CarIcon;
    public GameObject brand;
    public DinosaurReunite _dinosaurReunite;
    public GuideButton _guideButton;
    private Dinosaur _dinosaur;

	void Start () {
        // Must run before CarShow, which clears the m_CarName this match depends on.
        CarIconPosition();

        _cameraFollow = Camera.main.GetComponent<FollowTarget>();
        CarShow();
        DinosaurShow();
        _dinosaurReunite.OtherDinosaurShow();
        // Waits 5.5 seconds before reading m_Dinosaur, which is set only in the prefab callback of
        // DinosaurShow.
        StartCoroutine("CameraMoveToDinosaur");

        Collider2DEvent.Get(brand).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
        {
            if (other.tag == "Dinosaur")
            {
                _dinosaur.DinosaurSystemMove(Dinosaur.DinosaurDirection.Right);
                // The collider is disabled after the first hit, so this reaction happens once.
                brand.GetComponent<Collider2D>().enabled = false;
                m_CarIcon.GetComponent<IconCar>().CarIconLeave();
            }
        };

        Collider2DEvent.Get(d_CarSpawn.gameObject).Event_TriggerExit2D += delegate(GameObject go, Collider2D other)
        {
            if (other.tag == "Car")
            {
                // Only the first car exit is handled, because the collider is then disabled.
                d_CarSpawn.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(_dinosaur.OriginMove());
                App.MgrTool.YieldMethod(1.5f, () =>
                {
                    // The guide appears 1.5 seconds later only if the dinosaur has not been
                    // pressed by then.
                    if (!_dinosaur.onPress)
                        _guideButton.GuideButtonShow();
                });
            }
        };

        App.MgrAudio.Play("bright-spark_loop7_8", true, 0.5f, 1);
	}

    void CarShow()
    {
        // The spawn point is the child of d_CarSpawn named after the chosen car.
        d_CarPos = d_CarSpawn.transform.Find(App.MgrData.m_CarName);
        // m_CarNum is 1-based: car number 1 uses dino_CarObj[0].
        d_Car = Instantiate(dino_CarObj[App.MgrData.m_CarNum - 1],d_CarPos.transform.position, d_CarPos.transform.rotation) as GameObject;
        VisibleEvent.Get(d_Car).Event_BecameInvisible += () =>
        {
            // When the car leaves the camera view, the car icon is shown.
            m_CarIcon.GetComponent<IconCar>().CarIconShow();
        };

        App.MgrData.m_CarName = null;
    }

    void DinosaurShow()
    {
        App.MgrPrefab.Create(null, "d_" + App.MgrData.m_DinosaurName, (GameObject go) =>
        {
            m_Dinosaur = go;
            m_Dinosaur.transform.position = dinosaurSpawn.position;
            FadeScene.FadeIn();
            _dinosaur = m_Dinosaur.GetComponent<Dinosaur>();
            _dinosaur.enabled = true;
            m_Dinosaur.AddComponent<FingerDownDetector>();
            m_Dinosaur.AddComponent<FingerUpDetector>();
            _cameraFollow.target = m_Dinosaur.transform;
            _cameraFollow.isFollow = false;
            // The camera starts at fixed x of -211, 2 units above the dinosaur, with following off
            // until CameraMoveToDinosaur turns it on.
            _cameraFollow.transform.position = new Vector3(-211, m_Dinosaur.transform.position.y + 2, _cameraFollow.transform.position.z);
            m_Dinosaur.tag = "Dinosaur";
            // Cleared here because the prefab name has already been built from it.
            App.MgrData.m_DinosaurName = null;
        }, PrefabFrom.Auto);
    }

    IEnumerator CameraMoveToDinosaur()
    {
         yield return new WaitForSeconds(5.5f);
         MyTween.PositionPlay(_cameraFollow.gameObject, 1, new Vector3(m_Dinosaur.transform.position.x,
             m_Dinosaur.transform.position.y + 2f, _cameraFollow.transform.position.z), UITweener.Method.EaseInOut);
         _cameraFollow.isFollow = true;
    }

    void CarIconPosition()
    {
        for (int i = 0; i < carIcon.Length; i++)
        {
            // Icon names are the car name plus Icon; every icon that does not match is destroyed.
            if (carIcon[i].name == App.MgrData.m_CarName + "Icon")
            {
                carIcon[i].SetActive(true);
                m_CarIcon = carIcon[i];
            }
            else
            {
                Destroy(carIcon[i]);
            }
        }

        // Converting the screen's top-right corner at depth 10 gives the world x of the right
        // edge. The icon is moved there and keeps its y and z.
        Vector2 screen = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10));
        m_CarIcon.transform.position = new Vector3(screen.x, m_CarIcon.transform.position.y, m_CarIcon.transform.position.z);
    }
}
