using UnityEngine;

public class TowCarHandler : MonoBehaviour {
    public GameObject RefCar;
    public GetCar gc;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Fades, hides the entering vehicle's Car and enables RefCar in its place. A GetCar on the
    /// vehicle or a parent is required.
    /// </summary>
    void OnTriggerEnter(Collider hit)
    {

        if (hit.tag.Equals("Vehicle"))
        {
            ScreenFader.Instance.Fade();

            gc = hit.gameObject.GetComponentInParent<GetCar>();
            gc.DeActivateCar();

            RefCar.SetActive(true);
            
         }
      }
}
