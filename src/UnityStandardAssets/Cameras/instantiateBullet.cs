/*
 * Fires one robot bullet from bulletPoint, but only when a ray through the crosshair's screen
 * position hits something within 10000 units; a miss spawns nothing. On a hit, both the bullet and
 * this object turn toward the hit point. The bullet's speed is 5000 times the fixed timestep, and
 * it is destroyed after 5 s.
 */
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class instantiateBullet : MonoBehaviour
    {
        public GameObject robotBullet;
        public Transform bulletPoint;
        public GameObject crossHair;

        public Camera mainCamera;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        public void bulletInstantiate()
        {
            RaycastHit hit;
            Ray ray = mainCamera.ScreenPointToRay(crossHair.transform.position);
            if (Physics.Raycast(ray.origin, ray.direction, out hit, 10000))
            {
                GameObject bullet = Instantiate(robotBullet, bulletPoint.position, bulletPoint.rotation);

                bullet.GetComponent<BulletScript>().fireSource = this.gameObject;
                bullet.transform.LookAt(hit.point);
                this.transform.LookAt(hit.point);
                bullet.GetComponent<Rigidbody>().velocity = bullet.transform.forward * 5000 * Time.fixedDeltaTime;

                Destroy(bullet, 5.0f);
            }
        }
    }
}
