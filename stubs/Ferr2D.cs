// Replacement for the Ferr2D terrain plug-in: a path terrain whose rebuild applies its vertex colour.
using UnityEngine;

public class Ferr2DT_PathTerrain : MonoBehaviour
{
    public Color vertexColor = Color.white;

    public void Build(bool fullBuild)
    {
        foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>()) r.color = vertexColor;
    }
}
