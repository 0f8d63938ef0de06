// Stand-in for Final IK (RootMotion): solver weights and bone references as state; no IK is solved. Not the real Final IK.
using System;
using UnityEngine;

namespace RootMotion
{
	[Serializable]
	public class BipedReferences
	{
		public Transform head, leftHand, rightHand, leftFoot, rightFoot;
	}
}

namespace RootMotion.FinalIK
{
	[Serializable]
	public abstract class IKSolver
	{
		public float IKPositionWeight;
	}

	[Serializable] public class IKSolverAim : IKSolver { public Transform transform; }
	[Serializable] public class IKSolverLookAt : IKSolver { }
	[Serializable] public class IKSolverLimb : IKSolver { public Transform target; }

	[Serializable]
	public class BipedIKSolvers
	{
		public IKSolverAim aim = new IKSolverAim();
		public IKSolverLookAt lookAt = new IKSolverLookAt();
		public IKSolverLimb leftHand = new IKSolverLimb();
	}

	public class BipedIK : MonoBehaviour
	{
		public BipedIKSolvers solvers = new BipedIKSolvers();
	}
}
