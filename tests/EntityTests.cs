/*
 * Tests the entity layer through the engine loop: delayed group messages sent through
 * EntityManager, the Prefab_Pool of inactive copies, and the FSM's state changes. Receiver records
 * each message it is sent. Machine hands an FSM to a GameEntity so the frame loop runs its current
 * state. Step logs each Enter, Execute and Exit call so their order can be compared. The message
 * and pool facts build the scene with Start first; the state-machine fact needs only its own
 * GameObject and frames.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EntityTests : GameTest
{
	class Receiver : GameEntity
	{
		public readonly List<int> Got = new List<int>();

		public override void ReceiveMessage(int msg, GameEntity sender)
		{
			Got.Add(msg);
		}
	}

	class Machine : GameEntity
	{
		public void Use(FSM fsm)
		{
			stateMachine = fsm;
		}
	}

	class Step : State
	{
		readonly List<string> mL_Log;

		public Step(int id, List<string> log)
		{
			STATE = id;
			mL_Log = log;
		}

		public override void Enter() { mL_Log.Add("enter" + STATE); }
		public override void Execute(float delta) { mL_Log.Add("run" + STATE); }
		public override void Exit() { mL_Log.Add("exit" + STATE); }
	}

	/// <summary>
	/// Sets the group and active flag, then registers the receiver's GameObject with EntityManager
	/// so dispatch by group can reach it.
	/// </summary>
	static Receiver Entity(int group, bool active)
	{
		Receiver entity = new GameObject("Receiver").AddComponent<Receiver>();
		entity.mI_EntityGroupID = group;
		entity.isActive = active;
		EntityManager.GetInstance().AddEntity(entity.gameObject);
		return entity;
	}

	/// <summary>
	/// The prefab is inactive and carries a Rigidbody2D, which gives PausePrefabPoolObjects a
	/// velocity to stop.
	/// </summary>
	static GameObject Crate()
	{
		GameObject prefab = new GameObject("Crate");
		prefab.AddComponent<Rigidbody2D>();
		prefab.SetActive(false);
		return prefab;
	}

	[Fact]
	public void DelayedMessagesReachTheGroupsActiveEntitiesSoonestFirst()
	{
		Start();
		Receiver active = Entity(42, true);
		Receiver idle = Entity(42, false);
		// The delays are 3 s and 1 s. After 1.05 s only message 2 has arrived, and by 3.05 s
		// message 1 follows, so delivery goes by due time rather than send order. The inactive
		// member of group 42 gets neither.
		EntityManager.GetInstance().DispatchMessage(3f, active, 42, 1);
		EntityManager.GetInstance().DispatchMessage(1f, active, 42, 2);
		EngineLoop.RunSeconds(1.05f);
		Assert.Equal(new[] { 2 }, active.Got);
		EngineLoop.RunSeconds(2f);
		Assert.Equal(new[] { 2, 1 }, active.Got);
		Assert.Empty(idle.Got);
	}

	[Fact]
	public void AMessageToAnUnknownGroupIsDroppedWithAnError()
	{
		Start();
		Receiver entity = Entity(1, true);
		// Group 7 has no entities, so the expected result is an error log and no delivery. Message
		// 4 to group 1 still arrives, and the queue ends empty.
		EntityManager.GetInstance().DispatchMessage(0.1f, null, 7, 3);
		EntityManager.GetInstance().DispatchMessage(0.2f, null, 1, 4);
		EngineLoop.RunSeconds(0.3f);
		Assert.Contains("ERROR: Receivers _7_ doesnt exist in mD_Entities", Logs);
		Assert.Equal(new[] { 4 }, entity.Got);
		Assert.Empty(EntityManager.GetInstance().mL_MSG_QUEUE);
	}

	[Fact]
	public void PoolSpawnsReusesGrowsAndClears()
	{
		Start();
		// With size 1, the first Spawn takes the prebuilt copy, whose name ends in _0, and the
		// second Spawn has to grow the pool. After first is reused and CreateNewInstance is
		// called, the pool parent holds three children.
		Prefab_Pool pool = new Prefab_Pool("Pool_Crate", Crate(), 1);
		GameObject first = pool.Spawn();
		Assert.True(first.activeSelf);
		Assert.Equal("Crate(Clone)_0", first.name);
		GameObject second = pool.Spawn(new Vector3(1f, 2f, 0f), Quaternion.identity);
		Assert.NotSame(first, second);
		Assert.Equal(new Vector3(1f, 2f, 0f), second.transform.position);
		second.GetComponent<Rigidbody2D>().velocity = Vector2.one;
		// Pausing zeroes the velocity set just before.
		pool.PausePrefabPoolObjects(true);
		Assert.Equal(Vector2.zero, second.GetComponent<Rigidbody2D>().velocity);
		pool.Despawn(first);
		Assert.False(first.activeSelf);
		Assert.Same(first, pool.Spawn());
		pool.DespawnAll();
		Assert.False(first.activeSelf);
		Assert.False(second.activeSelf);
		pool.CreateNewInstance();
		Assert.Equal(3, pool.GetPoolParent().transform.childCount);
		pool.DelteAllInternalObjects();
		// Unity's overloaded == reports a destroyed object as null, so clearing must have
		// destroyed the copies and not just detached them.
		Assert.True(first == null);
		Assert.Equal(0, pool.GetPoolParent().transform.childCount);
	}

	[Fact]
	public void ASecondDespawnIsIgnored()
	{
		Start();
		// With size 0, the crate is made on demand. Despawning it twice must queue it only once:
		// the next Spawn returns it, and the one after has to make a new crate.
		Prefab_Pool pool = new Prefab_Pool("Pool_Crate", Crate(), 0);
		GameObject crate = pool.Spawn();
		pool.Despawn(crate);
		pool.Despawn(crate);
		Assert.Same(crate, pool.Spawn());
		Assert.NotSame(crate, pool.Spawn());
	}

	[Fact]
	public void ANegativePoolSizeIsRefused()
	{
		Start();
		// A size below zero is expected to make the constructor throw UnityException.
		Assert.Throws<UnityException>(() => new Prefab_Pool("x", Crate(), -1));
	}

	[Fact]
	public void StateMachineStepsChangesReturnsAndReleases()
	{
		List<string> log = new List<string>();
		Step one = new Step(1, log);
		FSM fsm = new FSM();
		fsm.AddState(one);
		fsm.AddState(new Step(2, log));
		new GameObject("Machine").AddComponent<Machine>().Use(fsm);
		// The frame run before StartFSM adds nothing to the log; the two frames after it give two
		// Execute calls.
		EngineLoop.RunFrames(1);
		fsm.StartFSM(one);
		EngineLoop.RunFrames(2);
		// Changing to 2 logs exit1 then enter2. ChangeState(9) uses an id that was never added and
		// is expected to change nothing. ReturnToLastState then goes back to 1 and leaves 2 as
		// LAST_STATE.
		fsm.ChangeState(2);
		fsm.ChangeState(9);
		fsm.ReturnToLastState();
		Assert.Equal(new[] { "enter1", "run1", "run1", "exit1", "enter2", "exit2", "enter1" }, log);
		Assert.Equal(1, fsm.ACTUAL_STATE);
		Assert.Equal(2, fsm.LAST_STATE);
		// After Release, ChangeState has no effect: the state stays 1 and the log keeps its seven
		// entries.
		fsm.Release();
		fsm.ChangeState(2);
		Assert.Equal(1, fsm.ACTUAL_STATE);
		Assert.Equal(7, log.Count);
	}
}
