using UnityEngine;

// The POP car's spout: while the car drives it puffs out a pop every so often; each pop rises, fades and goes.
public class POPSpawn : MonoBehaviour {

	public GameObject m_Pop;

	public void POPStart(){
		CancelInvoke ("POPCreate");
		InvokeRepeating ("POPCreate", 0, 0.5f);
	}

	public void POPStop(){
		CancelInvoke ("POPCreate");
	}

	void POPCreate(){
		// Left in the world, not on the car, so the pops stay behind it.
		GameObject pop = Instantiate (m_Pop, transform.position, Quaternion.identity) as GameObject;
		TweenPosition.Begin (pop, 1.5f, pop.transform.localPosition + Vector3.up);
		MyTween.AlphaPlay (pop, 1.5f, 0, UITweener.Method.Linear, UITweener.Style.Once);
		Destroy (pop, 1.5f);
	}
}
