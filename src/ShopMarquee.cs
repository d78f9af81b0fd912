/*
 * Component holding an animator reference; its Awake and Update are empty.
 */
using UnityEngine;

public class ShopMarquee : MonoBehaviour {
	public Animator anim;

	void Awake() {
		
    }
	
	void Update() {
        
    }
}
