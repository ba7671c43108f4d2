/*
 * Floating tag that shows a top score's value, player name and avatar next to a zombie. Create
 * takes it from the prefab factory, fills it in and places it at the zombie. Each frame the tag
 * chases the zombie's head, faster when farther away, and draws a line from its tag end to the
 * head. It destroys itself once the head is gone.
 */
using UnityEngine;

public class ZombieScoreTag : MonoBehaviour
{
	public TextMesh scoreTextMesh, nameTextMesh;
	public GameObject avatarQuad;
	public Transform tagEndTransform;
	
	private const float minFollowSpeed = 4f;
	private const float followMul = 2f;
	
	private LineRenderer lr;
	private Transform tagStartTransform;
	
	public static ZombieScoreTag Create(Zombie z, GameServiceManager.TopScore ts)
	{
		GameObject obj = PrefabFactory.Instance.CreateZombieScoreTag();
		ZombieScoreTag zmt = obj.GetComponent<ZombieScoreTag>();
		
		// A null ts leaves the prefab's text untouched. The avatar is hidden when there is no
		// template or no avatar texture.
		if(ts != null)
		{
			zmt.scoreTextMesh.text = ts.score.ToString();
			zmt.nameTextMesh.text = ts.playerTemplate != null ? ts.playerTemplate.Name : "";
			if(ts.playerTemplate != null)
			{
				if(ts.playerTemplate.Avatar != null)
				{
					zmt.avatarQuad.renderer.material.mainTexture = ts.playerTemplate.Avatar;
				}
				else
				{
					zmt.avatarQuad.renderer.enabled = false;
				}
			}
			else
			{
				zmt.avatarQuad.renderer.enabled = false;
			}
		}
		
		zmt.transform.position = z.transform.position;
		zmt.tagStartTransform = z.HeadTransform();
		
		return zmt;
	}
	
	void Start()
	{
		lr = gameObject.GetComponent<LineRenderer>();
		lr.SetVertexCount(2);
	}
	
	void Update()
	{
		// A destroyed Unity object compares equal to null, so the tag goes away with its zombie.
		if(tagStartTransform == null)
		{
			Destroy(gameObject);
			return;
		}
		// The speed is twice the squared distance, but at least 4: at 1 unit that gives 4 units/s,
		// at 3 units 18 units/s.
		float followSpeed = Mathf.Max(minFollowSpeed, (transform.position - tagStartTransform.position).sqrMagnitude * followMul);
		transform.position = Vector3.MoveTowards(transform.position, tagStartTransform.position, Time.deltaTime * followSpeed);
		lr.SetPosition(0, tagEndTransform.position);
		lr.SetPosition(1, tagStartTransform.position);
	}
}
