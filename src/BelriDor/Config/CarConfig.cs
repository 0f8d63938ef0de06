/*
 * Sets up camera parameter presets for a car: three named states, each mapping the same thirteen
 * parameter names to typed values, most with min and max bounds. On Awake the base setup runs
 * first. LoadDefault then rebuilds the state table and gives every state the same transition
 * value. It then calls Deserialize and the base LoadDefault, in that order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelriDor.Config
{
    public class CarConfig : Config
    {
        /// <summary>
        /// Assigns new instances to Params and Transitions on every call, so anything stored there
        /// before is discarded, not merged.
        /// </summary>
        public override void LoadDefault()
        {
            // The three states differ in only a few entries. Distant raises the Distance max from
            // 10 to 100. Top lowers FOV to 40, widens the RotationYMax and RotationYMin bounds to
            // -180..180, sets FollowCoef to 0 and lets DefaultYRotation reach 180. Every starting
            // value lies inside its own min and max.
            Params = new Dictionary<string, Dictionary<string, Param>>()
            {
                { "Default", new Dictionary<string, Param>(){
                        { "FOV", new RangeParam(){ value=60f, min=20f, max=100f } },
                        { "Distance", new RangeParam(){ value=2f, min=0f, max=10f } },
                        { "RotationSpeedX", new RangeParam(){ value=8f, min=0f, max=10f } },
                        { "RotationSpeedY", new RangeParam(){ value=5f, min=0f, max=10f } },
                        { "RotationYMax", new RangeParam(){ value=80f, min=0f, max=80f } },
                        { "RotationYMin", new RangeParam(){ value=-80f, min=-80f, max=0f } },
                        { "TargetOffset", new Vector3Param(){ value=Vector3.zero } },
                        { "FollowCoef", new RangeParam(){ value=1f, min=0f, max=10f } },
                        { "Spring", new RangeParam(){ value=0f, min=0f, max=1f } },
                        { "DefaultYRotation", new RangeParam(){ value=0f, min=-80f, max=80f } },
                        { "AutoYRotation", new RangeParam(){ value=0f, min=0f, max=1f } },
                        { "DeadZone", new Vector2Param(){ value=Vector2.zero } },
                        { "Orthographic", new BoolParam(){ value=false } }
                    }
                },
                { "Distant", new Dictionary<string, Param>(){
                        { "FOV", new RangeParam(){ value=60f, min=20f, max=100f } },
                        { "Distance", new RangeParam(){ value=2f, min=0f, max=100f } },
                        { "RotationSpeedX", new RangeParam(){ value=8f, min=0f, max=10f } },
                        { "RotationSpeedY", new RangeParam(){ value=5f, min=0f, max=10f } },
                        { "RotationYMax", new RangeParam(){ value=80f, min=0f, max=80f } },
                        { "RotationYMin", new RangeParam(){ value=-80f, min=-80f, max=0f } },
                        { "TargetOffset", new Vector3Param(){ value=Vector3.zero } },
                        { "FollowCoef", new RangeParam(){ value=1f, min=0f, max=10f } },
                        { "Spring", new RangeParam(){ value=0f, min=0f, max=1f } },
                        { "DefaultYRotation", new RangeParam(){ value=0f, min=-80f, max=80f } },
                        { "AutoYRotation", new RangeParam(){ value=0f, min=0f, max=1f } },
                        { "DeadZone", new Vector2Param(){ value=Vector2.zero } },
                        { "Orthographic", new BoolParam(){ value=false } }
                    }
                },
                { "Top", new Dictionary<string, Param>(){
                        { "FOV", new RangeParam(){ value=40f, min=20f, max=100f } },
                        { "Distance", new RangeParam(){ value=2f, min=0f, max=100f } },
                        { "RotationSpeedX", new RangeParam(){ value=8f, min=0f, max=10f } },
                        { "RotationSpeedY", new RangeParam(){ value=5f, min=0f, max=10f } },
                        { "RotationYMax", new RangeParam(){ value=80f, min=-180f, max=180f } },
                        { "RotationYMin", new RangeParam(){ value=-80f, min=-180f, max=180f } },
                        { "TargetOffset", new Vector3Param(){ value=Vector3.zero } },
                        { "FollowCoef", new RangeParam(){ value=0f, min=0f, max=10f } },
                        { "Spring", new RangeParam(){ value=0f, min=0f, max=1f } },
                        { "DefaultYRotation", new RangeParam(){ value=0f, min=-80f, max=180f } },
                        { "AutoYRotation", new RangeParam(){ value=0f, min=0f, max=1f } },
                        { "DeadZone", new Vector2Param(){ value=Vector2.zero } },
                        { "Orthographic", new BoolParam(){ value=false } }
                    }
                },
            };
            Transitions = new Dictionary<string, float>();

            // Keys come from Params, so Transitions gets exactly one entry per state and no
            // duplicates; here it ends with Default, Distant and Top, each at 0.25.
            foreach(var state in Params)
            {
                Transitions.Add(state.Key, 0.25f);
            }

            // Runs only after both tables are filled, so Deserialize sees the built-in states and
            // transitions rather than empty or earlier ones.
            Deserialize(DefaultConfigPath);

            // The base LoadDefault runs last, after Deserialize has been called.
            base.LoadDefault();
        }

        protected override void Awake()
        {
            // Base Awake runs before LoadDefault, so the base setup is in place before the
            // defaults are built.
            base.Awake();

            LoadDefault();
        }
    }
}
