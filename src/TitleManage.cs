/*
 * Sets up the title screen. It chooses the Chinese or the English title from the system language
 * and nudges the chosen one 10 units down. It also wires the start button, starts repeating
 * character animations and plays the looping background music.
 */
using UnityEngine;
using Spine.Unity;

public class TitleManage : MonoBehaviour 
{
    public GameObject c_Title;
    public TweenPosition _title1;
    public TweenPosition _title2;
    public SkeletonAnimation e_Title;

    public SkeletonAnimation _fatherAnim;
    public SkeletonAnimation _childAnim;

	public GameObject m_Botton;

	void Start () 
	{
        // Any of the three Chinese language values selects the Chinese title.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            c_Title.transform.localPosition += new Vector3(0, -10, 0);

            c_Title.SetActive(true);

            _title1.method = UITweener.Method.BounceIn;
            _title1.enabled = true;

            _title2.method = UITweener.Method.BounceIn;
            _title2.enabled = true;
        }
        else
        {
            e_Title.transform.localPosition += new Vector3(0, -10, 0);

            e_Title.enabled = true;

            App.MgrTool.YieldMethod(1.15f, delegate
            {
                App.MgrAudio.Play("rock_crack");
            });
        }

        UIEventListener.Get(m_Botton).onClick += delegate (GameObject go) 
        {
            // The button's collider is disabled first, so a second tap cannot start another load.
            m_Botton.GetComponent<Collider2D>().enabled = false;

            App.MgrTool.TweenShake(m_Botton, 0);

            App.MgrLevel.Load("selectmap", 1.2f, LoadType.LoadingCacheStreamFadeAsync);

            App.MgrAudio.Play("indextouch");
        };

        // Both loops start after 1.33 s; the father repeats every 5.32 s and the child every 3.99
        // s.
        InvokeRepeating("FatherAnimationPlay", 1.33f, 5.32f);

        InvokeRepeating("ChildAnimationPlay", 1.33f, 3.99f);

        App.MgrAudio.Play ("loop1_bright-spark", true);
	}

    void FatherAnimationPlay ()
    {
        _fatherAnim.state.SetAnimation (0, "animation3", true);
        // animation4 is queued on the same track with a 2.66 s delay.
        _fatherAnim.state.AddAnimation (0, "animation4", true, 2.66f);
    }

    void ChildAnimationPlay ()
    {
        _childAnim.state.SetAnimation (0, "animation3", true);

        // The integer overload excludes 7, so the child's follow-up is animation4, animation5 or
        // animation6.
        int i = Random.Range (4, 7);
        _childAnim.state.AddAnimation (0, "animation" + i, true, 2.66f);
    }
}
