using UnityEngine;

/// <summary>
/// The player's body: the look values the gun reads and writes, view kicks, hiding the gun
/// renderers, and the player's health, which loses the level at 0.
/// </summary>
public class FPSController : MonoBehaviour
{
    public CharacterMotor motor;
    public Vector3 rotationDif;
    public Vector3 direction;
    public float sensitivityXMult = 1.0f;
    public float sensitivityYMult = 1.0f;
    public bool Noise;
    public float health = 100.0f;

    float kick;

    void Awake()
    {
        if (motor == null)
        {
            motor = GetComponent<CharacterMotor>();
        }
    }

    public void HideGun(bool show)
    {
        foreach (Renderer part in GetComponentsInChildren<Renderer>())
        {
            part.enabled = show;
        }
    }

    public void CameraForceRotation(Vector3 rotation)
    {
        transform.Rotate(rotation);
    }

    public void Stun(float power)
    {
        // The kick lands on the next frame, after the shot's ray has been cast.
        kick += power * 0.1f;
    }

    void Update()
    {
        // A negative turn about x tilts the view up.
        transform.Rotate(-kick, 0.0f, 0.0f);
        kick = 0.0f;
    }

    public void make_damage(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            GameObject.FindGameObjectWithTag("ingamegui").GetComponent<GameManager>().game_lost_called();
        }
    }
}
