/*
 * Keeps four queues of reusable sprites: horizontal and vertical in-between visuals, and one-face
 * and two-face sprites. Start fills each queue with 20 instances from its prefab, parked at
 * poolItemsPosition as children of the pool. Each Get method dequeues and unparents an instance,
 * or creates a fresh one with a warning when the queue is empty. The matching Return method
 * re-parents, parks, resets rotation and enqueues it. The static Get finds the pool once and
 * caches it in instance.
 */
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public InBetweenVis horizontalInbetweenVisPrefab;
    public InBetweenVis verticalInbetweenVisPrefab;
    public tk2dSprite oneFacePrefab;
    public tk2dSprite twoFacePrefab;

    public eeQueue<InBetweenVis> horizontalInbetweenVisList = new eeQueue<InBetweenVis>();
    public eeQueue<InBetweenVis> verticalInbetweenVisList = new eeQueue<InBetweenVis>();
    public eeQueue<tk2dSprite> oneFaceVisList = new eeQueue<tk2dSprite>();
    public eeQueue<tk2dSprite> twoFaceVisList = new eeQueue<tk2dSprite>();

	/// <summary>
	/// Idle instances are moved here in world space, and setting transform.parent afterwards keeps
	/// that world position.
	/// </summary>
	public Vector3 poolItemsPosition = new Vector3(300f, 300f, -5f);

    public static ObjectPool instance;

    private void Start()
    {
        // Prefills 20 of each kind, 80 instances in all, so early requests need no Instantiate.
        for (int index = 0; index < 20; ++index)
        {
            horizontalInbetweenVisList.Enqueue(CreateHorizontalInbetweenVis());
            verticalInbetweenVisList.Enqueue(CreateVerticalInbetweenVis());
            oneFaceVisList.Enqueue(CreateOneFaceVis());
            twoFaceVisList.Enqueue(CreateTwoFaceVis());
        }
    }

    private tk2dSprite CreateTwoFaceVis()
    {
        var newVis = (tk2dSprite)Instantiate(twoFacePrefab);
        newVis.gameObject.transform.position = poolItemsPosition;
        newVis.transform.parent = transform;
        return newVis;
    }

    private tk2dSprite CreateOneFaceVis()
    {
        var newVis = (tk2dSprite)Instantiate(oneFacePrefab);
        newVis.gameObject.transform.position = poolItemsPosition;
        newVis.transform.parent = transform;
        return newVis;
    }

    private InBetweenVis CreateHorizontalInbetweenVis()
    {
        var newVis = (InBetweenVis)Instantiate(horizontalInbetweenVisPrefab);
        // Only the in-between kinds carry an inPool flag, and newly created ones start marked as
        // pooled.
        newVis.inPool = true;
        newVis.gameObject.transform.position = poolItemsPosition;
        newVis.transform.parent = transform;
        return newVis;
    }

    private InBetweenVis CreateVerticalInbetweenVis()
    {
        var newVis = (InBetweenVis)Instantiate(verticalInbetweenVisPrefab);
        newVis.inPool = true;
        newVis.gameObject.transform.position = poolItemsPosition;
        newVis.transform.parent = transform;   
        return newVis;
    }

    public InBetweenVis GetHorizontalInbetweenVis()
    {
        // When the queue is empty, a new instance is made. Unlike a dequeued one, it is handed
        // back still parented to the pool, with inPool set to true.
        if (horizontalInbetweenVisList.Count == 0)
        {
            Debug.LogWarning("Pool Dry, creating new");
            return CreateHorizontalInbetweenVis();
        }
        InBetweenVis vis = horizontalInbetweenVisList.Dequeue();
        // Detaching from the pool lets the caller place the instance freely. inPool is not cleared
        // here.
        vis.transform.parent = null;
        return vis;
    }

    public InBetweenVis GetVerticalInbetweenVis()
    {
        if (verticalInbetweenVisList.Count == 0)
        {
            Debug.LogWarning("Pool Dry, creating newv");
            return CreateVerticalInbetweenVis();
        }
        InBetweenVis vis = verticalInbetweenVisList.Dequeue();
        vis.transform.parent = null;
        return vis;
    }

    /// <summary>
    /// Each instance must be returned once, to the queue of its own kind. A second return would
    /// enqueue it twice and later hand it to two callers.
    /// </summary>
    public void ReturnHorizontalInbetweenVis(InBetweenVis vis)
    {
        vis.transform.parent = transform;
        vis.inPool = true;
		vis.transform.position = poolItemsPosition;
        vis.transform.rotation = Quaternion.identity;
        horizontalInbetweenVisList.Enqueue(vis);
    }

    public void ReturnVerticalInbetweenVis(InBetweenVis vis)
    {
        vis.transform.parent = transform;
        vis.inPool = true;
		vis.transform.position = poolItemsPosition;
        vis.transform.rotation = Quaternion.identity;
        verticalInbetweenVisList.Enqueue(vis);
    }
	
	/// <summary>
	/// Finds the pool once by type and caches it; all the queues belong to that single instance.
	/// </summary>
	public static ObjectPool Get()
	{
		if (instance == null)
		{
			instance = (ObjectPool)FindObjectOfType(typeof(ObjectPool));
		}
		return instance;
	}

	internal tk2dSprite GetOneFace()
	{
		if (oneFaceVisList.Count == 0)
		{
			Debug.LogWarning("Pool Dry, creating newv");
			return CreateOneFaceVis();
		}
		tk2dSprite vis = oneFaceVisList.Dequeue();
		vis.transform.parent = null;
		return vis;
	}

	internal tk2dSprite GetTwoFace()
	{
		if (twoFaceVisList.Count == 0)
		{
			Debug.LogWarning("Pool Dry, creating newv");
			return CreateTwoFaceVis();
		}
		tk2dSprite vis = twoFaceVisList.Dequeue();
		vis.transform.parent = null;
		return vis;
	}

	internal void ReturnOneFace(tk2dSprite vis)
	{
		vis.transform.parent = transform;
		vis.transform.position = poolItemsPosition;
		vis.transform.rotation = Quaternion.identity;
		oneFaceVisList.Enqueue(vis);
	}

	internal void ReturnTwoFace(tk2dSprite vis)
	{
		vis.transform.parent = transform;
		vis.transform.position = poolItemsPosition;
		vis.transform.rotation = Quaternion.identity;
		twoFaceVisList.Enqueue(vis);
	}
}
