/*
 * Configures one numbered collectable whose unlock flag is the name field plus the number, for
 * example "gem" and 3 giving "gem3". unlock writes that key, while isCollected and the static
 * count only test whether the key is present. count checks numbers 1 through max, which is why
 * Start insists on number being at least 1.
 */
using UnityEngine;

public class CollectableConf : MonoBehaviour {

	public string name;
	public int number;
	public int maxCollectables;

	public Sprite lockedImage;
	public Sprite unlockedImage;
    public ParticleSystem particleOnCollect;
    public AudioSource soundOnCollect;
    public float TimeToDestroyOnCollect = 1;

	// Use this for initialization
	void Start () {
		if (number < 1) {
			Debug.LogError ("The Number of the collectable have to be at least 1, not " + number);
		}
    }

	public void unlock(){
		SecurePlayerPrefs.SetInt (name + number.ToString(),1, true);
	}

	public bool isCollected(){
		return SecurePlayerPrefs.HasKey(name+number.ToString() );
	}

	public static int count(string name, int max){
		int anz = 0;
		for(int i=1; i<=max;i++){
			if( SecurePlayerPrefs.HasKey(name+i.ToString())){
				anz++;
			}
		}
		return anz;
	}

    public void OnCollect()
    {
        if(particleOnCollect != null)
        {
            particleOnCollect.Play();
        }

        if(soundOnCollect != null)
        {
            soundOnCollect.Play();
        }
        
        LevelProgressAndBalance.setCollectibleStar();


        MeshRenderer mr = this.gameObject.GetComponent<MeshRenderer>();
        if (mr!= null)
        {
            mr.enabled = false;
        }

        // The mesh is hidden at once while destruction waits TimeToDestroyOnCollect seconds, so
        // effects on this object can play out.
        Destroy(this.gameObject, TimeToDestroyOnCollect);
    }
}
