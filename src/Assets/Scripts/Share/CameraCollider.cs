/*
 * Builds, in Start, a set of colliders around the screen from one prefab, all parented to this
 * object and sized from ScreenManager's width and height. Four camera bounds lie just outside the
 * screen edges, and four bullet boundaries lie slightly further out. One view collider covers
 * twice the screen, and two thick spawn detectors sit above and below it. The spawn detectors'
 * colliders are exposed through two properties. Other code tells the pieces apart by the static
 * tag and name strings.
 */
using UnityEngine;

public class CameraCollider : Singleton<CameraCollider> {
		
	public GameObject m_collider;
	
	/// <summary>
	/// Assigned near the end of Start, so it and the bottom detector stay null until Start has run.
	/// </summary>
	private Collider m_cameraSpawnDetectColliderTop;
	public  Collider CameraSpawnDetectColliderTop{
		get{ return  m_cameraSpawnDetectColliderTop; }
	}
	
	private Collider m_cameraSpawnDetectColliderBottom;
	public  Collider CameraSpawnDetectColliderBottom{
		get{ return  m_cameraSpawnDetectColliderBottom; }
	}
	
	
	/// <summary>
	/// Thickness in world units of every strip; the spawn detectors use four times this value.
	/// </summary>
	private float m_colliderThickness = 5;
	
	// Use this for initialization
	void Start () {
		GameObject go;
		// camera bound ****************************************************
		go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);	
		// Each strip is 1.5 times the screen side in length, reaching a quarter of the screen past
		// each corner.
		go.transform.localScale = new Vector3( ScreenManager.Instance.Width *1.5f, m_colliderThickness, 10);
		// Offsetting by half the thickness puts the strip's inner face on the screen edge. With a
		// height of 20 and a thickness of 5, the centre is at y = 12.5 and the strip spans 10 to
		// 15.
		go.transform.position = new Vector3(0, ScreenManager.Instance.Height /2 + go.transform.localScale.y/2, 0);
		go.tag = m_cameraColliderTag;
		go.name = m_topCameraBound;
		
	    go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);
		go.transform.localScale = new Vector3( ScreenManager.Instance.Width *1.5f, m_colliderThickness, 10);
		go.transform.position = new Vector3(0, -ScreenManager.Instance.Height /2 - go.transform.localScale.y/2, 0);
		go.tag = m_cameraColliderTag;
		go.name = m_bottomCameraBound;
		
	    go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);
		go.transform.localScale = new Vector3( m_colliderThickness, ScreenManager.Instance.Height *1.5f, 10);
		go.transform.position = new Vector3( -ScreenManager.Instance.Width /2 - go.transform.localScale.x/2, 0, 0);
		go.tag = m_cameraColliderTag;
		go.name = "left-camera-bound";
			
	    go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);
		go.transform.localScale = new Vector3( m_colliderThickness, ScreenManager.Instance.Height *1.5f, 10);
		go.transform.position = new Vector3( ScreenManager.Instance.Width /2 + go.transform.localScale.x/2, 0, 0);
		go.tag = m_cameraColliderTag;
		go.name = "right-camera-bound";
	
		Rigidbody rb = null;
		// Each bullet boundary is pushed 0.3 further out than the matching camera bound, and is
		// twice the screen side in length.
		float tickness = 0.3f;
		float scaleRatio = 2f;
		// camera bullet bound ****************************************************
		go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);	
		go.transform.localScale = new Vector3( ScreenManager.Instance.Width * scaleRatio, m_colliderThickness, 10);
		go.transform.position = new Vector3(0, ScreenManager.Instance.Height /2 + go.transform.localScale.y/2 + tickness, 0);
		go.tag = m_cameraBulletBoundary;
		go.name = "topBulletBoundary";
		
	    go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);
		go.transform.localScale = new Vector3( ScreenManager.Instance.Width * scaleRatio, m_colliderThickness, 10);
		go.transform.position = new Vector3(0, -ScreenManager.Instance.Height /2 - go.transform.localScale.y/2 - tickness, 0);
		go.tag = m_cameraBulletBoundary;
		go.name = "bottomBulletBoundary";
		
	    go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);
		go.transform.localScale = new Vector3( m_colliderThickness, ScreenManager.Instance.Height * scaleRatio, 10);
		go.transform.position = new Vector3( -ScreenManager.Instance.Width /2 - go.transform.localScale.x/2 - tickness, 0, 0);
		go.tag = m_cameraBulletBoundary;
		go.name = "leftBulletBoundary";
		
	    go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);
		go.transform.localScale = new Vector3( m_colliderThickness, ScreenManager.Instance.Height * scaleRatio, 10);
		go.transform.position = new Vector3( ScreenManager.Instance.Width /2 + go.transform.localScale.x/2 + tickness, 0, 0);
		go.tag = m_cameraBulletBoundary;
		go.name = "rightBulletBoundary";
		
		
		// camera viewer
		go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);	
		// Covers twice the screen in each axis, centred on the world origin.
		go.transform.localScale = new Vector3( ScreenManager.Instance.Width * scaleRatio, ScreenManager.Instance.Height * scaleRatio, 10);
		go.transform.position = new Vector3(0, 0, 0);
		go.tag = m_cameraViewColliderTag;
		go.name = "CameraViewCollider";
		//Rigidbody own
		rb = go.AddComponent(typeof(Rigidbody)) as Rigidbody;
		rb.isKinematic = true;
		//Rigidbody own
		
		// camera SpawnDetctor
		go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);	
		// Four times the usual thickness (20 with the default 5), placed flush against the top
		// screen edge, so it spans the same band as the top camera bound and extends further out.
		go.transform.localScale = new Vector3( ScreenManager.Instance.Width * scaleRatio, m_colliderThickness * 4f, 10);
		go.transform.position = new Vector3(0, ScreenManager.Instance.Height /2 + go.transform.localScale.y/2, 0);
		go.tag = m_cameraSpawnDetectCollider;
		go.name = m_topFishSpawnTrigger;
		//Rigidbody own
		rb = go.AddComponent(typeof(Rigidbody)) as Rigidbody;
		rb.isKinematic = true;
		//Rigidbody own
		m_cameraSpawnDetectColliderTop =  go.collider;
		
	    go = (GameObject) Instantiate(m_collider);
		go.transform.parent = this.transform;
		go.SetActive(true);
		go.transform.localScale = new Vector3( ScreenManager.Instance.Width * scaleRatio, m_colliderThickness * 4f, 10);
		go.transform.position = new Vector3(0, -ScreenManager.Instance.Height /2 - go.transform.localScale.y/2, 0);
		go.tag = m_cameraSpawnDetectCollider;
		go.name = m_bottomFishSpawnTrigger;
		//Rigidbody own
		rb = go.AddComponent(typeof(Rigidbody)) as Rigidbody;
		rb.isKinematic = true;
		//Rigidbody own
		m_cameraSpawnDetectColliderBottom = go.collider;
	}
	
	/// <summary>
	/// Tags assigned in Start; each one must be defined in the project's tag list, because Unity
	/// rejects assigning an undefined tag.
	/// </summary>
	public static string m_cameraColliderTag = "CameraCollider";
	public static string m_cameraBulletBoundary = "CameraBulletBoundaryCollider";
	public static string m_cameraViewColliderTag = "CameraViewCollider";
	public static string m_cameraSpawnDetectCollider = "CameraSpawnDetectCollider";
	public static string m_topCameraBound = "top-camera-bound";
	public static string m_bottomCameraBound = "bottom-camera-bound";
	public static string m_topFishSpawnTrigger = "top-fish-spawn-trigger";
	public static string m_bottomFishSpawnTrigger = "bottom-fish-spawn-trigger";
	
}
