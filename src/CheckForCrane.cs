/*
 * Marks a pickup spot for a car. After a delay it registers a scene indicator on its parent. When
 * a Vehicle-tagged collider enters, it fades the screen, turns on that vehicle's car object, hides
 * this spot and shows the parking place. MakeCarUsless then sets a flag that stops the Player-exit
 * handling, cancels a pending indicator and removes any registered one.
 */
using UnityEngine;

public class CheckForCrane : MonoBehaviour {

    public bool makeCarUsless;
    public GameObject effectAndArrow;
    public GameObject parent;
    public Transform CarPoint;
    ScreenFader sf;
    public GetCar gc;
    public GameObject ParkingPlace;

    public GameObject Civilian;

    public bool isRemoveOnSit;

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so on the first enable parent is whatever the
        // inspector assigned.
        if (parent && GameSceneController.instance)
        {
            print("Adding indicator");
            print(transform.parent.gameObject);
            Invoke("AddIndi", 5);
        }
    }

    void AddIndi()
    {
        GameSceneController.instance.AddIndicator(transform.parent, 0);
    }

    void Start()
    {
        parent = transform.parent.gameObject;
    }
    void OnTriggerEnter(Collider hit)
    {

        if (hit.tag.Equals("Vehicle"))
        {
            ScreenFader.Instance.Fade();

            
            print("hit: " + hit.gameObject);
            gc = hit.gameObject.GetComponentInParent<GetCar>();
            gc.ActivateCar();
            effectAndArrow.SetActive(false);
            // parent is this object's own parent, so this also deactivates this trigger, but the
            // rest of this method still runs in the same call.
            parent.SetActive(false);
            MakeCarUsless();
            ParkingPlace.SetActive(true);
        }
    }
    void OnTriggerExit(Collider hit)
    {
        // Once the car is made useless, the Player leaving no longer clears the car button.
        if (!makeCarUsless)
        {
            if (hit.tag.Equals("Player"))
            {
                if (GameSceneController.instance)
                {
                    GameSceneController.instance.EnableCarButton(false, null);
                }
            }
        }
    }



    public void MakeCarUsless()
    {
        makeCarUsless = true;
        // Stops a pending AddIndi so the indicator is not added again after RemoveIndicator runs
        // below.
        CancelInvoke("AddIndi");
        if (parent)
        {
            if (parent.GetComponent<ArrowAndCivilian>())
            {
                parent.GetComponent<ArrowAndCivilian>().DisableArrowAndCivilian();
            }
        }

        if (parent && GameSceneController.instance)
        {
            GameSceneController.instance.RemoveIndicator(transform.parent);
        }
    }

    public void RemoveIndi()
    {
        if (GameSceneController.instance)
        {
            GameSceneController.instance.RemoveIndicator(transform.parent);
        }
    }
}
