using UnityEngine;

// The player's choices carried from scene to scene.
public class MgrData : MonoBehaviour
{
    public int m_CarNum;
    public string m_CarName;
    public string m_SceneName;
    public int m_DinosaurNum;
    public string m_DinosaurName;
}
