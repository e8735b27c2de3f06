/*
 * Makes m_mainCamera draw only the "Top" layer, and every frame moves this object and all its
 * children onto that layer, so children added later are drawn too.
 */
using UnityEngine;

public class UpdateLayer : MonoBehaviour {

    public Camera m_mainCamera;

    // Use this for initialization
    void Start () {

        m_mainCamera.cullingMask = 1 << LayerMask.NameToLayer("Top");
        m_mainCamera.gameObject.SetActive(false);
        m_mainCamera.gameObject.SetActive(true);



    }
	
	// Update is called once per frame
	void Update () {
        Transform[] tfs = GetComponentsInChildren<Transform>();
        foreach(var tf in tfs)
        {
            tf.gameObject.layer = LayerMask.NameToLayer("Top") ;
        }

    }
}
