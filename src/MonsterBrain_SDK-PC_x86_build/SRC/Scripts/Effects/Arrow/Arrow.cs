  /*
   * Moves an arrow forward on its local Z and destroys it after Range / speed seconds (20 / 100 =
   * 0.2 s by default). Each Update raycasts back toward the position saved in LateUpdate.
   */
  using UnityEngine;

  public class Arrow : MonoBehaviour
  {
      public GameObject boo;
      public float speed = 100;
      public float Range = 20;
      Vector3 LatePostion = Vector3.zero;
      void OnCollisionEnter(Collision collision)
      {
      }
      // Use this for initialization
      void Start()
      {
          LatePostion = transform.position;
          Destroy(gameObject, Range / speed);
      }
      // Update is called once per frame
      void Update()
      {
          transform.Translate(0,0, Time.deltaTime * speed);
          Debug.DrawRay(transform.position, LatePostion - transform.position, Color.red);
          RaycastHit hit;
          // Covering the whole segment travelled this frame catches colliders that a fast arrow
          // steps over; a hit spawns boo there.
          if (Physics.Raycast(transform.position, LatePostion - transform.position, out hit, Vector3.Distance(LatePostion, transform.position)))
          {
              Instantiate(boo, hit.point, transform.rotation);
              Destroy(gameObject);
          }
      }
      void LateUpdate()
      {
          LatePostion = transform.position;
      }
  }
