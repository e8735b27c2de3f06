/*
 * Plays a 0.4-second close animation on TrdPage when the button on this object is clicked, then
 * destroys TrdPage's parent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class TrdPageClose : MonoBehaviour {

    public GameObject TrdPage;

	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(onClick);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void onClick()
    {
        // Without a TrdPage assigned, the click does nothing.
        if (TrdPage == null)
            return;
        ParticleSystem[] particles = TrdPage.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            // This removes only the ParticleSystem component, so the particles vanish at once
            // instead of fading.
            Destroy(particle);
        }
        Image[] images = TrdPage.GetComponentsInChildren<Image>();
        foreach (Image image in images)
        {
            // Images, texts and Spine skeleton alpha all fade to zero over the same 0.17 seconds
            // as the shrink below.
            image.DOFade(0, 0.17F);
        }
        Text[] texts = TrdPage.GetComponentsInChildren<Text>();
        foreach (Text text in texts)
        {
            text.DOFade(0, 0.17F);
        }
        SkeletonAnimation[] skes = TrdPage.GetComponentsInChildren<SkeletonAnimation>();
        foreach (SkeletonAnimation ske in skes)
        {
            DOTween.To(()=> ske.skeleton.a, x => {
                ske.skeleton.a = x;
            }, 0, 0.17f);
        }
        // The panel shrinks to half size over 0.17 seconds, then the parent's backdrop image fades
        // over 0.23 seconds. Together these last 0.4 seconds, which matches the delay before the
        // destroy.
        DOTween.Sequence().Append(TrdPage.transform.DOScale(new Vector3(0.5f, 0.5f, 0), 0.17f)).Append(TrdPage.transform.parent.GetComponent<Image>().DOFade(0, 0.23f));
        DOTween.Sequence().AppendInterval(0.4f).AppendCallback(()=> {
            // Destroying the parent also removes TrdPage and the close button if they sit under
            // it.
            Destroy(TrdPage.transform.parent.gameObject);
        });
    }
}
