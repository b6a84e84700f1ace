using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's gun: while the screen is held down and the level lets it fire, it shoots a bullet
/// forward from the fire point every fireRate seconds. MovePlayer sets IsMoving while it carries
/// the player to the next tower, and no bullet leaves in that time.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController _instance;

    public bool IsMoving { get; set; }

    // Splash spawned where a bullet hits a cube
    public GameObject jianshePrefab;
    public Image TimeImage;
    public GameObject BossLevel;

    public GameObject bulletPrefab;
    public Transform firePoint;
    public float bulletSpeed = 30f;
    public float fireRate = 0.1f;

    float fireTimer;

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && GameManager._gameManager.GameStarted && GameManager.isGameUI)
        {
            GameManager.isMouseDown = true;
            if (SoundManager._soundManager)
            {
                SoundManager._soundManager.play("shotLong");
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            GameManager.isMouseDown = false;
            if (SoundManager._soundManager)
            {
                SoundManager._soundManager.stop("shotLong");
            }
        }

        fireTimer -= Time.deltaTime;
        if (GameManager.isMouseDown && GameManager._gameManager.GameStarted && GameManager._gameManager.CanFire && !IsMoving && fireTimer <= 0)
        {
            fireTimer = fireRate;
            Fire();
        }
    }

    void Fire()
    {
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
        Rigidbody body = bullet.GetComponent<Rigidbody>();
        if (!body)
        {
            body = bullet.AddComponent<Rigidbody>();
        }
        body.useGravity = false;
        body.velocity = firePoint.forward * bulletSpeed;
        bullet.GetComponent<BulletScript>().isSuperBullet = GameManager.isSuperBullet;
    }
}
