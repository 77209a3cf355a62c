using UnityEngine;

/// <summary>
/// Passes the player's shoot, zoom and hide requests to the active Gun among its children.
/// </summary>
public class GunHanddle : MonoBehaviour
{
    public void Shoot()
    {
        // Inactive children are skipped, so this is the gun in hand.
        GetComponentInChildren<Gun>().Shoot();
    }

    public void Zoom()
    {
        GetComponentInChildren<Gun>().Zoom();
    }

    public void hide_gun()
    {
        GetComponentInChildren<Gun>().SetActive(false);
    }
}
