/*
 * Pools balloon objects for the bubble-hitting game. InitiateData must be called before the first
 * new bubble is created, because new bubbles are parented and wired to the stored references at
 * that point. Reused bubbles only get a random texture.
 */
using UnityEngine;

public class BubbleObjectPool : BasePool<BubbleController> {

	Transform bubbleParent;
	HitBubblePlayerController playerController;
	HitBubblesManager manager;

	public BubbleObjectPool()
	{}

	public void InitiateData(Transform bubbleParent, HitBubblePlayerController playerController, HitBubblesManager manager)
	{this.bubbleParent = bubbleParent;
		this.playerController = playerController;
		this.manager = manager;
	}

	protected override void ResetGameObjectState (BubbleController target)
	{
		// Random.Range with ints excludes the max, so the texture suffix is 1, 2 or 3.
		Texture texture = ResourcesManager.LoadTexture("qiqiu" + Random.Range(1, 4));

		target.GetComponent<MeshRenderer>().material.mainTexture = texture;
	}

	protected override void InitiateGameObject (BubbleController target)
	{
		target.transform.parent = bubbleParent;
		// This fixed rotation is applied only once, when a bubble is first created.
		target.transform.eulerAngles = Vector3.up * 90 + Vector3.right * 270;
		target.InitiateData(this, playerController, manager);
	}


	protected override void InitiatePoolName ()
	{
		poolName = "Bubble";
	}

	protected override void InitiatePoolPrefab ()
	{
		prefab = ResourcesManager.LoadPrefab("Bubble");
	}

	protected override BubbleController CreatANewT ()
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		// New instances start inactive, just as returned ones do after RemoveAT.
		go.SetActiveRecursively(false);
		return go.GetComponent<BubbleController>();
	}


	/// <summary>
	/// 清空场上
	/// </summary>
	public void ClearAllOfBubbles()
	{
		for(int i = 0; i < usedList.Count; i ++)
		{
			usedList[i].DropToSometing(false);
		}
	}


	protected override void RemoveAT (BubbleController target)
	{
		target.gameObject.SetActiveRecursively(false);
	}

}
