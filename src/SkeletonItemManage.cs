/*
 * Deals skeleton pieces, taken from this object's children, onto the slot transforms inside the
 * scene object named "SkeletonBox", one slot at a time, and ends the scene when none are left.
 * Start slides the box into view after 1.4 s, collects the slots, takes a snapshot of the children
 * and starts ItemComeOut. ItemComeOut fills each empty slot with a random remaining child, makes
 * it clickable and restarts the idle motion. Once no child remains and the first three slots are
 * empty, it lowers the box and starts the parent's DinosaurShow fade. Every method reads the slot
 * array that Start builds, so Start must run before any public method.
 */
using UnityEngine;
using System.Collections;

public class SkeletonItemManage : MonoBehaviour 
{
    GameObject m_Box;
    Transform[] m_Point;

    GameObject[] skeletonItem;
    bool finish;
    int n;

    // Use this for initialization
    void Start () 
    {
        m_Box = GameObject.Find ("SkeletonBox");

        App.MgrTool.YieldMethod (1.4f, delegate 
            {
                MyTween.PositionPlay (m_Box, 0.8f, new Vector3(0, -7, 0), UITweener.Method.EaseInOut);
                App.MgrAudio.Play ("appear_1");
            });

        // The box holds one child besides the Point_ slots, so the array is one shorter than its
        // child count. For example, four children give Point_0 to Point_2.
        m_Point = new Transform[m_Box.transform.childCount - 1];

        for (int i = 0; i < m_Point.Length; i++) 
        {
            m_Point[i] = m_Box.transform.Find ("Point_" + i);
        }

        ErgodicSkeleton ();

        StartCoroutine ("ItemComeOut");
    }

    void ErgodicSkeleton ()
    {
        // Takes a fresh snapshot of the direct children. A piece moved under a slot is no longer a
        // child, so this array shrinks as pieces are dealt.
        skeletonItem = new GameObject[gameObject.transform.childCount];

        for (int i = 0; i < skeletonItem.Length; i++) 
        {
            skeletonItem[i] = transform.GetChild (i).gameObject;
        }
    }

    /// <summary>
    /// Looks only at slots that are empty; a slot that still holds a piece is skipped for the whole
    /// pass.
    /// </summary>
    public IEnumerator ItemComeOut ()
    {
        yield return new WaitForSeconds (0.3f);

        for (int i = 0; i < m_Point.Length; i++) 
        {
            if (m_Point[i].childCount <= 0) 
            { 
                // The snapshot is taken again because earlier passes of this loop, or earlier
                // runs, have reparented pieces.
                ErgodicSkeleton ();

                if (skeletonItem.Length > 0) 
                {
                    // The integer overload excludes the upper bound, so r runs from 0 to Length -
                    // 1.
                    int r = Random.Range (0, skeletonItem.Length);
                    GameObject targetItem = skeletonItem [r];

                    // Reparenting keeps the world position, so the tween to local zero slides the
                    // piece from where it sat into the centre of the slot.
                    targetItem.transform.parent = m_Point [i];

                    if (i == 1) 
                    {
                        // Only a piece placed in slot 1 gets its sorting order raised to 31.
                        targetItem.GetComponentInChildren<SpriteRenderer> ().sortingOrder = 31;
                    }

                    MyTween.PositionPlay (targetItem, 0.3f, Vector3.zero, UITweener.Method.EaseOut);

                    // n is never reset, so the jump sound plays for the fourth placement and every
                    // one after it.
                    n++;
                    if (n > 3) 
                    {
                        App.MgrAudio.MultPlay ("item_jump", 0.5f, 1f);
                    }

                    // Waiting for the 0.3 s tween to end means the piece becomes clickable only
                    // after it has landed.
                    yield return new WaitForSeconds (0.3f);

                    targetItem.GetComponent<SkeletonItem> ().SkeletonCanClick ();

                    SkeletonsStartLively ();
                } 
                else if (m_Point [0].childCount <= 0 && m_Point [1].childCount <= 0 && m_Point [2].childCount <= 0 && !finish)
                {
                    finish = true;
                    MyTween.PositionPlay (m_Box, 0.8f, new Vector3(0, -11, 0), UITweener.Method.EaseInOut);

                    App.MgrAudio.Play ("appear_2");
                    App.MgrAudio.Play ("end_cheers");

                    // The parent must carry a DinosaurShow component whose FadeShow coroutine runs
                    // on this script.
                    StartCoroutine (transform.parent.GetComponent<DinosaurShow> ().FadeShow ());
                } 
                else 
                {
                    SkeletonsStartLively ();
                }
            }    
        }
    }

    /// <summary>
    /// Returns true as soon as any occupied slot holds a piece whose isFingerDown flag is set.
    /// </summary>
    bool CheckLively ()
    {
        for (int i = 0; i < m_Point.Length; i++) 
        {
            if (m_Point [i].childCount != 0 && m_Point [i].GetComponentInChildren<SkeletonItem> ().isFingerDown) 
            {
                return true;
            }
        }
            
        return false;
    }

    public void SkeletonsStartLively ()
    {
        // The idle motion restarts only when no piece is being held, so a held piece is left
        // undisturbed.
        if (!CheckLively ()) 
        {
            for (int i = 0; i < m_Point.Length; i++) 
            {
                if (m_Point [i].childCount != 0) 
                {
                    m_Point[i].GetComponentInChildren<SkeletonItem>().SkeletonStartLively ();
                }
            }
        }
    }

    public void SkeletonsStopLively ()
    {
        // Unlike SkeletonsStartLively, this stops slots 0 to 2 directly and does not loop over the
        // slot array.
        if (m_Point [0].childCount > 0) 
        {
            m_Point[0].GetComponentInChildren<SkeletonItem>().SkeletonStopLively ();
        }

        if (m_Point [1].childCount > 0) 
        {
            m_Point[1].GetComponentInChildren<SkeletonItem>().SkeletonStopLively ();
        }

        if (m_Point [2].childCount > 0) 
        {
            m_Point[2].GetComponentInChildren<SkeletonItem>().SkeletonStopLively ();
        }
    }
}
