/*
 * Stages a level ending where the player's dinosaur meets two others. OtherDinosaurShow must run
 * first, spawning the other two under point_1 and point_2. Entering this object's trigger stops
 * camera following and pans the camera. It also moves the player's dinosaur right and sets both
 * others to idle. Entering m_Point's trigger then makes all three happy and asks the level manager
 * to load the map selection scene.
 */
using UnityEngine;

public class DinosaurReunite : MonoBehaviour {

    private GameObject m_Camera;
    private float cameraDis;
    public GameObject m_Point;
    public GameObject point_1;
    public GameObject point_2;
    private DinosaurHappy dinosaur_1;
    private DinosaurHappy dinosaur_2;
    public string dinosaurName;
    string otherDinoName1;
    string otherDinoName2;

    void Start () {

        m_Camera = Camera.main.gameObject;
        // The pan target is 20 units right of this trigger, fixed once at Start.
        cameraDis = transform.position.x + 20;

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
        {
            if (other.tag == "Dinosaur")
            {

                // Disabling the collider makes this trigger act only once.
                gameObject.GetComponent<Collider2D>().enabled = false;
                m_Camera.GetComponent<FollowTarget>().isFollow = false;
                MyTween.PositionPlay(m_Camera, 2.5f, new Vector3(cameraDis, m_Camera.transform.position.y,
                m_Camera.transform.position.z), UITweener.Method.Linear);

                other.GetComponent<Dinosaur>().DinosaurSystemMove(Dinosaur.DinosaurDirection.Right);

                // The delays and sorting orders (44, 46) stagger the two dinosaurs; both fields
                // are set only by the prefab callbacks in OtherDinosaurShow.
                StartCoroutine(dinosaur_1.ToIdle(0, 44));
                StartCoroutine(dinosaur_2.ToIdle(0.4f, 46));

                // Swaps the looping background music for a single track.
                App.MgrAudio.Stop("bright-spark_loop7_8");
                App.MgrAudio.Play("bright-spark_15s", 0.4f);
            }
        };

        Collider2DEvent.Get(m_Point).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
        {
            if (other.tag == "Dinosaur")
            {
                m_Point.GetComponent<Collider2D>().enabled = false;
                StartCoroutine(other.GetComponent<Dinosaur>().DestinationToHappy());

                StartCoroutine(dinosaur_1.ToHappy(0.5f));
                // The second dinosaur cheers 1.5 seconds after the first.
                StartCoroutine(dinosaur_2.ToHappy(2));

                App.MgrLevel.Load("selectmap", 7.0f, LoadType.LoadingCacheStreamFadeAsync);
            }
        };
    }


    public void OtherDinosaurShow()
    {
        // Shows the two variants other than the chosen one, with numbers 4 to 6 mapping like 1 to
        // 3. For example, 5 gives variants 1 and 3, just as 2 does. Other numbers leave both names
        // unchanged.
        int digNum = App.MgrData.m_DinosaurNum;
        if (digNum == 1 || digNum == 4)
        {
            otherDinoName1 = "dc_" + dinosaurName + "_2";
            otherDinoName2 = "dc_" + dinosaurName + "_3";
        }
        else if (digNum == 2 || digNum == 5)
        {
            otherDinoName1 = "dc_" + dinosaurName + "_1";
            otherDinoName2 = "dc_" + dinosaurName + "_3";
        }
        else if (digNum == 3 || digNum == 6)
        {
            otherDinoName1 = "dc_" + dinosaurName + "_1";
            otherDinoName2 = "dc_" + dinosaurName + "_2";
        }
        
        App.MgrPrefab.Create(point_1, otherDinoName1, (GameObject go) =>
        {
            go.transform.localPosition = Vector2.zero;
            dinosaur_1 = go.GetComponent<DinosaurHappy>();
            // The second prefab is created only inside the first one's callback, so point_1 is
            // filled before point_2.
            App.MgrPrefab.Create(point_2, otherDinoName2, (GameObject go2) =>
            {
                go2.transform.localPosition = Vector2.zero;
                dinosaur_2 = go2.GetComponent<DinosaurHappy>();
            }, PrefabFrom.Auto);
        }, PrefabFrom.Auto);

    }

   
}
