/*
 * Loads the Title scene through SceneManager2 when Update counts its second frame.
 */
using UnityEngine;

public class StartManager : MonoBehaviour {

    private int frame = 0;
    void Start () {
	
	}
	
    void Update() {
        frame++;
        if(frame == 2) {
            SceneManager2.instance.Load("Title");
        }
    }
}
