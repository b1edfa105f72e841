/*
 * Drifts a sprite right at 0.1 world units per second. Past local x 1.1 it fades out at one alpha
 * unit per second, then jumps to local x -1.1 once fully transparent and fades back in.
 */
using UnityEngine;
using System.Collections;

public class CloudForSelectScene : MonoBehaviour 
{
	private SpriteRenderer _sR;
	private float dis = 1.1f;
	private bool isMove = true;

	void Start () 
	{
		_sR = GetComponent<SpriteRenderer> ();
	}

	void Update () 
	{
		if(transform.localPosition.x >= dis)
		{
			if(_sR.color.a > 0)
			{
				// Alpha may end slightly below 0; the jump then happens on the next frame.
				_sR.color -= new Color(0,0,0,Time.deltaTime);
			}
			else
			{
				transform.localPosition = new Vector2(-dis,transform.localPosition.y);
			}
		}
		else
		{
			if(_sR.color.a < 1)
				_sR.color += new Color(0,0,0,Time.deltaTime);
		}
	 
		// Runs every frame in world space, while the threshold checks use local x.
		transform.position += new Vector3(Time.deltaTime*0.1f,0,0);
	}

	private IEnumerator CloudChangePos()
	{
		TweenAlpha.Begin (gameObject, 1, 0);
		yield return new WaitForSeconds (1);

		transform.localPosition = new Vector2 (-dis, transform.localPosition.y);

		TweenAlpha.Begin (gameObject, 1, 1);
		yield return new WaitForSeconds (1);
		isMove = true;
	}
}
