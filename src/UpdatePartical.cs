using UnityEngine;

public class UpdatePartical : MonoBehaviour {

    public bool m_isRelush = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Every frame, each descendant with a ParticleSystem is reset to local z -200 and scale 5.
        Transform[] tfs = GetComponentsInChildren<Transform>();
        foreach (var tf in tfs)
        {
            if (tf.GetComponent<ParticleSystem>() != null)
            {
                tf.localPosition = new Vector3(0, 0, -200);
                tf.localScale = new Vector3(5,5,5);

            }
        }
    }
}
