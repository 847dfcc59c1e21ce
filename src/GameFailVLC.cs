/*
 * On a collision with a layer-0 object, swaps this renderer to the illumin material and sets it
 * white twice at 0.2-second steps. It then shows game over through the UIController found at
 * start.
 */
using UnityEngine;
using System.Collections;

public class GameFailVLC : MonoBehaviour {
    public UIController ui;
    public Material illumin;
    Renderer rend;
    // Use this for initialization
    void Start () {
        ui = FindObjectOfType (typeof(UIController)) as UIController;
        rend = GetComponent<Renderer> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator ChangeShader()
    {
        rend.material = illumin;
        yield return new WaitForSeconds(0.2f);
        rend.material.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        rend.material = illumin;
        yield return new WaitForSeconds(0.2f);
        rend.material.color = Color.white;
        yield return new WaitForSeconds(0.2f);
        // Reached about 0.8 seconds after the collision.
        ui.showGameOver();
        yield return new WaitForSeconds(2f);
        
    }



    


    void OnCollisionEnter (Collision c) {
        print ("CollisionWith: " + c.gameObject.layer);
        if (c.gameObject.layer == 0) {


            StartCoroutine(ChangeShader());

           
        }
	}
}
