/*
 * Flying currency pickup that launches forward and upward ahead of the player, then turns
 * catchable and bobs around a random height while drifting forward. Update runs the launch or the
 * bob each frame, despawns the item once it falls well behind the player, and lets the player's
 * auto-collect pull it in. A trigger contact on the player's layer, accepted only after the launch
 * ends, despawns it and grants one item of itemType. InitPosition must run on every spawn because
 * it resets all per-flight state.
 */
using System;
using UnityEngine;


public class FlyCurrency : MonoBehaviour 
{
    public GameObject mesh;
    public SphereCollider collider;

    public ItemDefine.ItemType itemType = ItemDefine.ItemType.FlyGold01;

    public const float Y_MAX = 8.5f;
    public const float Y_MIN = 7.0f;

    float minDistance = 24f;  // 出现距离 
    float maxDistance = 25f;  // 最远距离 
    float distance = 18f;  // 出现距离 

    float velocity = 20f;
    /// <summary>
    /// Upward speed during the launch; InitPosition resets it to zero and accelerateY grows it
    /// until the item passes pingpongY.
    /// </summary>
    float velocityY;
    float accelerateX = 10f;
    float accelerateY = 25f;

    float flyHight = 3;

    bool isMove = false;
    /// <summary>
    /// When true, the launch moves only along x; it is set once the item rises above pingpongY.
    /// </summary>
    bool moveDirect = false;

    /// <summary>
    /// Gates pickup: false during the launch, true once the item is distance units ahead of the
    /// player's center.
    /// </summary>
    bool canCatch = false;
    
    float pingpongY = 8f;
	float pingPongRange = 2.5f;
    float pingPongCurrentRange = 0;
    float pingPongVelocityY = 10f;
	float pingPongVelocityX;
	float minPingPongVelocityX;

	float pingPongAccelerateY = 5f;
	float pingPongAccelerateX = 10f;

    bool pingpongUp = true;

	
	float startCheckItemDistance=15;
	float itemMoveVelocityX= 35;

	bool isMoveItem = false;
	bool isBehindPlayer = false;

	void Start () 
	{

	}
	
	void Update ()
    {
        if (GameController.Instance.IsPause || GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead)) {
            return;
        }
		if(isMove)
		{
			Vector3 v = this.transform.position;

			float yOffest = 0f;
			if(!moveDirect)
			{
				velocityY += accelerateY * Time.deltaTime;
				yOffest = velocityY * Time.deltaTime;
			}
			
			// Forward speed adds the player's own x speed, e.g. 40 + 10 = 50 units per second, so
			// the item pulls ahead of the player.
			float xOffest = (velocity + GamePlayer.Instance.GetPlayerVelocity().x) * Time.deltaTime;
			v.x += xOffest;
			v.y += yOffest;
			
			this.transform.position = v;

			if(this.transform.position.x - GamePlayer.Instance.GeometryCenterPostion().x >= distance)
			{
				isMove = false;
				canCatch = true;
			}
			
			if(v.y > pingpongY)
			{
				moveDirect = true;
			}
		}
        else
        {
			PingPing();
        }

        // Runs only every tenth frame; more than 15 units behind the player's x counts as left
        // behind.
        if (Time.frameCount % 10 == 0) {
            if (this.transform.position.x - GamePlayer.Instance.transform.position.x < -15f) {
                FlyCurrencyManager.Instance.DespawnFlyCurrency(this.transform);
            }
        }

		CheckPlayer();
		AutoCollect();
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!canCatch) {
            return;
        }
        LayerMask layer = collider.gameObject.layer;
        if (layer != GamePlayer.Instance.gameObject.layer) {
            return;
        }

        FlyCurrencyManager.Instance.DespawnFlyCurrency(this.transform);

		int itemId = ItemManager.Instance.GetItemIdWithType(itemType);
		GameController.Instance.AddItem(itemId, 1);
		AudioController.Instance.Play(AudioController.AudioType.FlyCurrency, false);
    }

	void PingPing()
	{
		Vector3 v = this.transform.position;
		if(pingpongUp)
		{
			v.y += pingPongVelocityY * Time.deltaTime;
			// On reversal the method returns before writing the position, so that frame's step is
			// dropped and the item stays within range; e.g. pingpongY 15 with range 2.5 turns at
			// about 17.5 and 12.5.
			if(v.y - pingpongY > pingPongRange)
			{
				pingpongUp = !pingpongUp;
				return;
			}
		}
		else
		{
			v.y -= pingPongVelocityY * Time.deltaTime;
			if(Mathf.Abs(v.y-pingpongY) > pingPongRange)
			{
				pingpongUp = !pingpongUp;
				return;
			}
		}

		// Forward drift decays from the player's x speed at spawn toward four fifths of it, e.g.
		// from 10 down to 8.
		if(pingPongVelocityX > minPingPongVelocityX)
			pingPongVelocityX -= Time.deltaTime * pingPongAccelerateX;
		
		v.x += pingPongVelocityX * Time.deltaTime;

		this.transform.position = v;
	}

	void CheckPlayer()
	{
		if(!GamePlayer.Instance.IsAutoCollect || isMoveItem) return;
		
		// Items a unit or more behind the player's center are not pulled in.
		if(this.transform.position.x - GamePlayer.Instance.GeometryCenterPostion().x <= -1)
		{
			isBehindPlayer = true;
			return;
		}

		float dis = Vector3.Distance(transform.position,GamePlayer.Instance.GeometryCenterPostion());
		if(dis <= startCheckItemDistance)
		{
			isMoveItem = true;
		}
	}
	
	void AutoCollect()
	{
		// The pull runs at 35 units per second and only after the launch, because canCatch stays
		// false until then.
		if(isMoveItem && canCatch)	
		{
			Vector3 playerPosition =GamePlayer.Instance.GeometryCenterPostion();

			float dis = Vector3.Distance(transform.position,GamePlayer.Instance.GeometryCenterPostion());
			
			Vector3 playerPositionXCenter = new Vector3(playerPosition.x,playerPosition.y,playerPosition.z);
			float realVelocity = itemMoveVelocityX*Time.deltaTime;
			
			transform.position = Vector3.MoveTowards(transform.position,playerPosition,realVelocity);
		}
	}

	public void InitPosition(Vector3 v)
	{

        mesh.SetActive(true);
        collider.enabled = true;

        this.transform.position = v;
		isMove = true;
		
		velocity = 40;

		pingpongUp = true;

		canCatch = false;
		isMoveItem = false;
		// The bob center sits 7 to 8.5 units above the spawn point.
		pingpongY = v.y + UnityEngine.Random.Range(Y_MIN,Y_MAX);

		distance = 18;
		velocityY = 0;
		pingPongVelocityX = GamePlayer.Instance.GetPlayerVelocity().x;

		minPingPongVelocityX = pingPongVelocityX/5*4;

		int offest=0;
		offest = UnityEngine.Random.Range(0,4);
		switch(offest)
		{
			case 0:
				pingPongRange = 2.5f;
				break;
			case 1:
				pingPongRange = 2.7f;
				break;
			case 2:
				pingPongRange = 3f;
				break;
			case 3:
				pingPongRange = 3.5f;
				break;
			case 4:
				pingPongRange = 3.7f;
				break;
		}

		// Normally false, so the launch climbs until it passes the bob center.
		if(v.y >= pingpongY)
			moveDirect = true;
		else
			moveDirect = false;
	}
}
