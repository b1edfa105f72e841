/*
 * Makes a dropped toy collectible. Once it touches Terrain, its Rigidbody2D is removed, its tween
 * starts and it becomes clickable. A click finds the current car icon through the scene manager
 * and runs ParabolaMove. That coroutine reparents the toy to the icon's ToysBag and arcs the
 * sprite while the toy slides and shrinks into the bag. It then hides the sprite, calls the icon's
 * ChildHappy and destroys the toy.
 */
using UnityEngine;
using System.Collections;

public class DinosaurToys : MonoBehaviour
{

    private GameObject spriteObject;
    private Transform targetObject;
    private bool canClick;
    private GameObject carIcon;
    private TweenPosition toyTween;

    void Start()
    {
        spriteObject = transform.GetChild(0).gameObject;
        toyTween = spriteObject.GetComponent<TweenPosition>();

        UIEventListener.Get(gameObject).onClick += (GameObject go) =>
        {
            // Clicks before the toy has landed are ignored.
            if (canClick)
            {
                CancelInvoke("ToyTweenPlay");

                App.MgrTool.TweenPress(gameObject, 0.2f, 1.2f);
                carIcon = GameObject.Find("DinosaurSceneManage").GetComponent<DinosaurSceneManage>().m_CarIcon;

                // The collider is turned off so a second click or trigger cannot start another
                // flight.
                GetComponent<Collider2D>().enabled = false;
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                // The target is the ToysBag under the icon's Car child; both must exist by name.
                targetObject = carIcon.transform.Find("Car").Find("ToysBag");
                StartCoroutine(ParabolaMove());
                App.MgrAudio.Play("item_click_3", false, 1,1);
                toyTween.enabled = false;
            }
           
        };

        Collider2DEvent.Get(gameObject).Event_TriggerEnter2D += delegate(GameObject go, Collider2D other)
        {
            if (other.gameObject.tag == "Terrain")
            {
                canClick = true;
                // Removing the body stops the fall so the toy rests where it landed.
                Destroy(gameObject.GetComponent<Rigidbody2D>());
                toyTween.enabled = true;
            }
        };
    }

    IEnumerator ParabolaMove()
    {

        TweenRotation.Begin(gameObject, 0.5f, Quaternion.Euler(0, 0, 0));
        TweenScale.Begin(spriteObject, 0.5f, Vector3.one);
        yield return new WaitForSeconds(0.4f);
        // The child sprite rises 5.5 units over 0.7 s while the parent slides, which gives the
        // arc; it then drops 2 units over 0.5 s.
        iTween.MoveBy(spriteObject, iTween.Hash("y", 5.5f, "time", 0.7f, "easeType", iTween.EaseType.easeOutQuad));
        gameObject.transform.parent = targetObject;
        // After reparenting, zero is the bag's own position, so the toy moves onto it while
        // shrinking to 0.4 scale over 1.2 s.
        TweenPosition.Begin(gameObject, 1.2f, Vector3.zero);
        TweenScale.Begin(gameObject, 1.2f, Vector3.one * 0.4f);
        yield return new WaitForSeconds(0.7f);
        iTween.MoveBy(spriteObject, iTween.Hash("y", -2, "time", 0.5f, "easeType", iTween.EaseType.easeInQuad));

        yield return new WaitForSeconds(0.5f);
        App.MgrAudio.Play("item_collect_1", false, 1, 1);
        // Snaps the sprite back onto its parent before hiding it.
        TweenPosition.Begin(spriteObject, 0.1f, Vector2.zero);
        yield return new WaitForSeconds(0.1f);

        spriteObject.GetComponent<SpriteRenderer>().enabled = false;

        carIcon.GetComponent<IconCar>().ChildHappy();

        yield return new WaitForSeconds(2);
        // The toy is destroyed 2 seconds after collection.
        Destroy(gameObject);
    }
}
