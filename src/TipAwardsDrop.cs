/*
 * Plays a reward-drop animation. Each award entry that is a Base_item spawns pooled prefabs, which
 * are thrown under 2D physics and then flown to a target slot. UpdateUI starts one DroppingRoutine
 * per object and adds it to flyingCount. Each routine's arrival callback lowers that shared
 * counter. DestroyRoutine polls the counter every frame and hides the view once it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipAwardsDrop : UIViewController<TipAwardsDropVO>
{
	//預設掉落的預置物
	[SerializeField] private GameObject[] preDroppingObj;
	//掉落的目標
	[SerializeField] private Transform[] transDroppingTarget;
	[SerializeField] private Transform[] transDroppingTargetMain;
	[SerializeField] private Transform transGround;
	[SerializeField] private GameObject preFlyingText;
	/// <summary>
	/// Number of spawned objects still in flight. UpdateUI raises it right after starting the
	/// routines, which is soon enough because each routine waits 0.2 seconds before it can lower
	/// it.
	/// </summary>
	private int flyingCount = 0;
	private bool isInDestroyRoutine = false;
	private Transform[] curTransDroppingTarget;

	public override void UpdateUI()
	{
		base.UpdateUI();

		transGround.position = data.transGround.position;

		// 0 uses the default targets and 1 uses the main ones; any other value keeps the set
		// chosen by an earlier call.
		if (data.dropPosType == 0)
		{
			curTransDroppingTarget = transDroppingTarget;
		}
		else if (data.dropPosType == 1)
		{
			curTransDroppingTarget = transDroppingTargetMain;
		}

		var split = data.awards.ToArray(',');
		var comCells = new List<CommonCellData>();
		for (int i = 0; i < split.Length; i++)
		{
			var comCell = new CommonCellData(split[i]);
			// Exact type check: entries whose data is not exactly a Base_item spawn nothing and
			// are not collected.
			if (comCell.originData.GetType() != typeof(Base_item))
			{
				continue;
			}

			var res = comCell.originData as Base_item;
			comCells.Add(comCell);
			switch (res.id)
			{
				//鈔票
				case 1:
					// Integer Random.Range excludes its maximum, so this gives 3 or 4 objects, the
					// next case 1 or 2, and the case for id 5 always exactly 1.
					var count1 = Random.Range(3, 5);
					for (int j = 0; j < count1; j++)
					{
						StartCoroutine(DroppingRoutine(preDroppingObj[0], curTransDroppingTarget[0]));
					}

					flyingCount += count1;
					break;
				//獎章
				case 2:
					var count2 = Random.Range(1, 3);
					for (int j = 0; j < count2; j++)
					{
						StartCoroutine(DroppingRoutine(preDroppingObj[1], curTransDroppingTarget[1]));
					}

					flyingCount += count2;
					break;
				//剪刀
				case 5:
					var count3 = Random.Range(1, 2);
					for (int j = 0; j < count3; j++)
					{
						StartCoroutine(DroppingRoutine(preDroppingObj[2], curTransDroppingTarget[2]));
					}

					flyingCount += count3;
					break;
				default:
					// Only this case passes the cell data, so only these objects get a CommonCell
					// showing the award itself.
					StartCoroutine(DroppingRoutine(preDroppingObj[3], curTransDroppingTarget[3], comCell));
					flyingCount += 1;
					break;
			}
		}

		// Only the first call starts the wait; later calls just add to flyingCount, which the
		// running routine also waits on.
		if (!isInDestroyRoutine)
		{
			isInDestroyRoutine = true;
			StartCoroutine(DestroyRoutine());
		}
	}

	IEnumerator FlyingTextRoutine(List<CommonCellData> comCells)
	{
		foreach (var comCellData in comCells)
		{
			var objFlyTxt = ObjectPoolManager.Spawn(preFlyingText);
			objFlyTxt.transform.parent = transform;
			objFlyTxt.transform.localPosition = Vector3.zero;
			objFlyTxt.GetComponent<Text>().text = LanguageKit.GetLabel(comCellData.name) + " +" + comCellData.num;
			objFlyTxt.AddComponent<ObjectDestroyInPool>().delayTime = 1.5f;
			yield return new WaitForSeconds(0.66f);
		}
	}

	IEnumerator DroppingRoutine(GameObject prefab, Transform target, CommonCellData cData = null)
	{
		// After this wait, horizontal speed is drawn between 10% and 100% of velocitySpawn with a
		// random sign, e.g. velocitySpawn 10 gives 1 to 10 in either direction.
		yield return new WaitForSeconds(0.2f);
		//x
		float velocityX = Random.Range(data.velocitySpawn * 0.1f, data.velocitySpawn);
		//正負隨機
		if (Random.value <= .5f)
		{
			velocityX *= -1;
		}

		//y
		float velocityY = Random.Range(data.heighSpawnMin, data.heighSpawnMax);
		//建構速度向量
		Vector2 velocity = new Vector2(velocityX, velocityY);

		var newObj = ObjectPoolManager.Spawn(prefab, data.transSpawn.position, Quaternion.identity);
		newObj.transform.parent = transform;
		CommonCell cCell = null;
		if (cData != null)
		{
			cCell = CommonCell.Create(newObj.transform);
			cCell.Data = cData;
		}

		var rigid2D = newObj.GetComponent<Rigidbody2D>();
		rigid2D.isKinematic = false;
		rigid2D.velocity = velocity;
		rigid2D.gravityScale = data.gravityScale;
		yield return new WaitForSeconds(data.flyingDelay);

		// After flyingDelay seconds of free fall, kinematic mode stops physics so that
		// FlyingObject alone moves the object to its target.
		rigid2D.isKinematic = true;

		var flyObj = newObj.AddComponent<FlyingObject>();
		flyObj.Fly(target, data.flyingSpeed, 0.2f, () =>
		{
			if (cCell != null)
			{
				cCell.Clear();
			}
			flyingCount--;
		});
	}

	IEnumerator DestroyRoutine()
	{
		while (flyingCount > 0)
		{
			yield return null;
		}

		UIViewSwitcher.SetState("TipAwardsDrop", ViewState.Hide, null, false, false, true);
	}
}
