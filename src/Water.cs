/*
 * On any trigger entry, gets a "splash_particles" object from ObjectRecycler.Spawn at the entering
 * object's position and plays a water-drop sound there.
 */
using UnityEngine;

public class Water : MonoBehaviour {

  private void OnTriggerEnter (Collider collider)
  {
    GameObject splash = Lanretor.Recycler.ObjectRecycler.Spawn("splash_particles");
    
    // Positions only the splash; its rotation is left as Spawn returned it.
    splash.transform.position = collider.transform.position;

    Grid.soundManager.PlaySingleAtPoint("cp_drop_on_water", collider.transform.position);
  }
}
