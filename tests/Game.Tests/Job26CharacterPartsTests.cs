using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

public class Job26CharacterPartsTests : EngineTest
{
	[Fact]
	public void HandlesTakeEaseAndHandOverDragFollowsPathShowsUntilArrivalAndTestToggleRagdoll()
	{
		// The locals are assigned inside the Build callback so the assertions after it can reach
		// the objects it creates.
		CharacterControl hero = null, body = null;
		ikHandle grip = null, sys = null;
		IKEffector hand = null;
		LineRenderer line = null;
		Rigidbody hips = null;
		EngineStandIn.Build(() =>
		{
			hero = Make<NavMeshAgent>("Hero").gameObject.AddComponent<CharacterControl>();
			hero.gameObject.AddComponent<Test>();
			hips = Make<Rigidbody>("Hips", hero.transform);
			var ik = hero.gameObject.AddComponent<FullBodyBipedIK>();
			ik.references.leftHand = Child("LeftHand", hero.transform).transform;
			hand = ik.solver.leftHandEffector;
			grip = Make<ikHandle>("Grip", hero.transform);
			sys = Make<ikHandle>("Sys", hero.transform);
			var manager = Make<ikHandleManager>("Manager");
			manager.character = hero;
			manager.keepTrying = true;
			body = Make<Rigidbody>("Body").gameObject.AddComponent<CharacterControl>();
			line = Make<LineRenderer>("Path");
			line.positionCount = 2;
			line.gameObject.AddComponent<RenderPath>();
		});
		EngineStandIn.Run(0.25f);
		Assert.Same(grip.transform, hand.target);
		Assert.InRange(hand.positionWeight, 0.4f, 0.6f);
		// sys takes over the same hand as grip; the tuple assertion expects position weight 1 and
		// rotation weight 0.5 straight away, with no ease.
		sys._SysTakeControl(0.5f);
		Assert.Equal((1f, 0.5f), (hand.positionWeight, hand.rotationWeight));
		Assert.Same(sys, hero.GetIkHandle(ikHandle.BodyPart.LeftHand));
		// After a release with 0.5, sys should still be the hand's target 0.25 s later, and grip
		// should have it back by 0.75 s.
		sys.Release(0.5f);
		EngineStandIn.Run(0.25f);
		Assert.Same(sys.transform, hand.target);
		EngineStandIn.Run(0.5f);
		Assert.Same(grip.transform, hand.target);

		// The body is killed before it is dragged, and it is never revived in this test.
		body.Die();
		hero.Drag(body);
		var agent = hero.GetComponent<NavMeshAgent>();
		var path = new NavMeshPath();
		// The same destination feeds the path, the agent and RenderPath, so the line's end point
		// and the body's final position are both expected at (3.5, 0, 0).
		agent.CalculatePath(new Vector3(3.5f, 0, 0), path);
		agent.SetDestination(new Vector3(3.5f, 0, 0));
		line.GetComponent<RenderPath>().EnablePath(path, new Vector3(3.5f, 0, 0), hero);
		// At 0.6 s the path line is still shown and the hero is still dragging; by 1.2 s the line
		// should be hidden.
		EngineStandIn.Run(0.6f);
		Assert.True(line.enabled && hero.IsDragging(false));
		Assert.Equal(new Vector3(3.5f, 0, 0), line.GetPosition(1));
		EngineStandIn.Run(0.6f);
		Assert.False(line.enabled);
		Assert.Equal(new Vector3(3.5f, 0, 0), body.GetPosition());
		hero.StopDrag();
		// Moving the hero after StopDrag and stepping one 0.02 s frame shows that the body stays
		// at x 3.5 and its rigidbody is no longer kinematic.
		hero.transform.position = Vector3.zero;
		EngineStandIn.Step(0.02f);
		Assert.Equal(3.5f, body.GetPosition().x);
		Assert.False(body.GetComponent<Rigidbody>().isKinematic);

		// The Test component added to the hero should ragdoll it within 2.5 s, making the hips
		// non-kinematic and turning the agent off, and should undo both within a further 6 s.
		EngineStandIn.Run(2.5f);
		Assert.True(hero.ragdolled && !hips.isKinematic && !agent.enabled);
		EngineStandIn.Run(6);
		Assert.True(hips.isKinematic && agent.enabled);
		Assert.Empty(Errors);
	}

	[Fact]
	public void EasesEndOnceBothWeightsArriveAndAReleasedHeadIsFree()
	{
		ikHandle grip = null, head = null, otherHead = null;
		IKEffector hand = null;
		EngineStandIn.Build(() =>
		{
			var hero = Make<CharacterControl>("Hero");
			var ik = hero.gameObject.AddComponent<FullBodyBipedIK>();
			(ik.references.leftHand, ik.references.head) = (Child("LeftHand", hero.transform).transform, Child("Head", hero.transform).transform);
			hand = ik.solver.leftHandEffector;
			hero.gameObject.AddComponent<LookAtIK>();
			grip = Make<ikHandle>("Grip", hero.transform);
			head = Make<ikHandle>("Head", hero.transform);
			otherHead = Make<ikHandle>("OtherHead", hero.transform);
			head.bodyPart = otherHead.bodyPart = ikHandle.BodyPart.HeadLookAt;
		});
		EngineStandIn.Step();
		// The assertion at 94 reads both weights together because an ease counts as done only once
		// position and rotation have both arrived.
		grip.TakeControl(0f, 1f, null, 0.25f);
		EngineStandIn.Run(0.5f);
		grip.Release();
		EngineStandIn.Run(0.2f);
		Assert.Equal((0f, 0f), (hand.positionWeight, hand.rotationWeight));
		// Release(0.3) comes straight after TakeControl, and control is expected to be gone once a
		// second has passed.
		grip.TakeControl(0f, 1f);
		grip.Release(0.3f);
		EngineStandIn.Run(1f);
		Assert.False(grip.HasControl());

		// head and otherHead share HeadLookAt, so otherHead is expected to take control once head
		// has released it.
		Assert.True(head.TakeControl());
		head.Release();
		Assert.True(otherHead.TakeControl());
	}
}
