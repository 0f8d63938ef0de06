/*
 * Builds the built-in camera parameter sets for six named modes, each a table of the same thirteen
 * keys mapping to range, vector or boolean parameters whose bounds come from BelnoVo_Base
 * constants. LoadDefault stores these tables in the inherited Params map, gives every mode a 0.25
 * transition value, then calls Deserialize on DefaultConfigPath and finally the base LoadDefault.
 * Awake runs the base Awake first and then LoadDefault, so the defaults are rebuilt each time the
 * component wakes.
 */
using UnityEngine;
using System.Collections.Generic;
using Application = UnityEngine.Application;

namespace BelriDor.Config
{
    /// <summary>
    /// Declares no fields of its own; all state it touches lives in the inherited Params,
    /// Transitions and DefaultConfigPath members.
    /// </summary>
    public class UniversalConfig : Config
    {
        /// <summary>
        /// Assigns brand-new dictionaries to Params and Transitions on every call, so whatever
        /// those members held before is replaced before Deserialize runs.
        /// </summary>
        public override void LoadDefault()
        {
            // Baseline mode: Distance starts at 2 with a ceiling of 10, while the Distant and Top
            // tables allow 100. The vertical rotation limits use the Min/MaxRotationMax and
            // Min/MaxRotationMin pairs. All six tables hold the same thirteen keys, so a key added
            // here must be added to the other five as well.
            Dictionary<string, Param> DefaultParams = new Dictionary<string, Param>() {
            { "FOV", new RangeParam{ value = 60, min = BelnoVo_Base.MinFov, max = BelnoVo_Base.MaxFov } },
            { "Distance", new RangeParam{ value = 2, min = BelnoVo_Base.MinDistance, max = 10 } },
            { "RotationSpeedX", new RangeParam{ value = 8, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationSpeedY", new RangeParam{ value = 5, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationYMax", new RangeParam{ value = 80, min = BelnoVo_Base.MinRotationMax, max = BelnoVo_Base.MaxRotationMax } },
            { "RotationYMin", new RangeParam{ value = -80, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationMin } },
            { "TargetOffset", new Vector3Param{ value = Vector3.zero } },
            { "FollowCoef", new RangeParam{ value = 1, min = BelnoVo_Base.MinInterpolation, max = 10 } },
            { "Spring", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DefaultYRotation", new RangeParam{ value = 0, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationMax } },
            { "AutoYRotation", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DeadZone", new Vector2Param{ value = Vector2.zero } },
            { "Orthographic", new BoolParam{ value = false } }
        };
            
            // Identical to DefaultParams except for the Distance ceiling, which rises from 10 to
            // 100, so the same starting distance of 2 can be pushed much farther out.
            Dictionary<string, Param> DistantParams = new Dictionary<string, Param>() {
            { "FOV", new RangeParam{ value = 60, min = BelnoVo_Base.MinFov, max = BelnoVo_Base.MaxFov } },
            { "Distance", new RangeParam{ value = 2, min = BelnoVo_Base.MinDistance, max = 100 } },
            { "RotationSpeedX", new RangeParam{ value = 8, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationSpeedY", new RangeParam{ value = 5, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationYMax", new RangeParam{ value = 80, min = BelnoVo_Base.MinRotationMax, max = BelnoVo_Base.MaxRotationMax } },
            { "RotationYMin", new RangeParam{ value = -80, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationMin } },
            { "TargetOffset", new Vector3Param{ value = Vector3.zero } },
            { "FollowCoef", new RangeParam{ value = 1, min = BelnoVo_Base.MinInterpolation, max = 10 } },
            { "Spring", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DefaultYRotation", new RangeParam{ value = 0, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationMax } },
            { "AutoYRotation", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DeadZone", new Vector2Param{ value = Vector2.zero } },
            { "Orthographic", new BoolParam{ value = false } }
        };

            // Differs from DistantParams in four places. FOV starts at 40 instead of 60.
            // RotationYMax and RotationYMin are both bounded by MinRotationAuto and
            // MaxRotationAuto. FollowCoef starts at 0 rather than 1. DefaultYRotation's upper
            // bound is MaxRotationAuto.
            Dictionary<string, Param> TopParams = new Dictionary<string, Param>() {
            { "FOV", new RangeParam{ value = 40, min = BelnoVo_Base.MinFov, max = BelnoVo_Base.MaxFov } },
            { "Distance", new RangeParam{ value = 2, min = BelnoVo_Base.MinDistance, max = 100 } },
            { "RotationSpeedX", new RangeParam{ value = 8, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationSpeedY", new RangeParam{ value = 5, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationYMax", new RangeParam{ value = 80, min = BelnoVo_Base.MinRotationAuto, max = BelnoVo_Base.MaxRotationAuto } },
            { "RotationYMin", new RangeParam{ value = -80, min = BelnoVo_Base.MinRotationAuto, max = BelnoVo_Base.MaxRotationAuto } },
            { "TargetOffset", new Vector3Param{ value = Vector3.zero } },
            { "FollowCoef", new RangeParam{ value = 0, min = BelnoVo_Base.MinInterpolation, max = 10 } },
            { "Spring", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DefaultYRotation", new RangeParam{ value = 0, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationAuto } },
            { "AutoYRotation", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DeadZone", new Vector2Param{ value = Vector2.zero } },
            { "Orthographic", new BoolParam{ value = false } }
        };
            
            // Holds the same values and bounds as DefaultParams, entry for entry. Each table
            // creates its own Param objects, so changing a value in this table leaves the non-car
            // twin untouched.
            Dictionary<string, Param> DefaultCarParams = new Dictionary<string, Param>() {
            { "FOV", new RangeParam{ value = 60, min = BelnoVo_Base.MinFov, max = BelnoVo_Base.MaxFov } },
            { "Distance", new RangeParam{ value = 2, min = BelnoVo_Base.MinDistance, max = 10 } },
            { "RotationSpeedX", new RangeParam{ value = 8, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationSpeedY", new RangeParam{ value = 5, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationYMax", new RangeParam{ value = 80, min = BelnoVo_Base.MinRotationMax, max = BelnoVo_Base.MaxRotationMax } },
            { "RotationYMin", new RangeParam{ value = -80, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationMin } },
            { "TargetOffset", new Vector3Param{ value = Vector3.zero } },
            { "FollowCoef", new RangeParam{ value = 1, min = BelnoVo_Base.MinInterpolation, max = 10 } },
            { "Spring", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DefaultYRotation", new RangeParam{ value = 0, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationMax } },
            { "AutoYRotation", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DeadZone", new Vector2Param{ value = Vector2.zero } },
            { "Orthographic", new BoolParam{ value = false } }
        };
            
            // Matches DistantParams entry for entry, including the Distance ceiling of 100.
            Dictionary<string, Param> DistantCarParams = new Dictionary<string, Param>() {
            { "FOV", new RangeParam{ value = 60, min = BelnoVo_Base.MinFov, max = BelnoVo_Base.MaxFov } },
            { "Distance", new RangeParam{ value = 2, min = BelnoVo_Base.MinDistance, max = 100 } },
            { "RotationSpeedX", new RangeParam{ value = 8, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationSpeedY", new RangeParam{ value = 5, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationYMax", new RangeParam{ value = 80, min = BelnoVo_Base.MinRotationMax, max = BelnoVo_Base.MaxRotationMax } },
            { "RotationYMin", new RangeParam{ value = -80, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationMin } },
            { "TargetOffset", new Vector3Param{ value = Vector3.zero } },
            { "FollowCoef", new RangeParam{ value = 1, min = BelnoVo_Base.MinInterpolation, max = 10 } },
            { "Spring", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DefaultYRotation", new RangeParam{ value = 0, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationMax } },
            { "AutoYRotation", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DeadZone", new Vector2Param{ value = Vector2.zero } },
            { "Orthographic", new BoolParam{ value = false } }
        };
            
            // Matches TopParams entry for entry, including FOV 40, FollowCoef 0 and the Auto
            // rotation bounds.
            Dictionary<string, Param> TopCarParams = new Dictionary<string, Param>() {
            { "FOV", new RangeParam{ value = 40, min = BelnoVo_Base.MinFov, max = BelnoVo_Base.MaxFov } },
            { "Distance", new RangeParam{ value = 2, min = BelnoVo_Base.MinDistance, max = 100 } },
            { "RotationSpeedX", new RangeParam{ value = 8, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationSpeedY", new RangeParam{ value = 5, min = BelnoVo_Base.MinRotationSpeed, max = BelnoVo_Base.MaxRotationSpeed } },
            { "RotationYMax", new RangeParam{ value = 80, min = BelnoVo_Base.MinRotationAuto, max = BelnoVo_Base.MaxRotationAuto } },
            { "RotationYMin", new RangeParam{ value = -80, min = BelnoVo_Base.MinRotationAuto, max = BelnoVo_Base.MaxRotationAuto } },
            { "TargetOffset", new Vector3Param{ value = Vector3.zero } },
            { "FollowCoef", new RangeParam{ value = 0, min = BelnoVo_Base.MinInterpolation, max = 10 } },
            { "Spring", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DefaultYRotation", new RangeParam{ value = 0, min = BelnoVo_Base.MinRotationMin, max = BelnoVo_Base.MaxRotationAuto } },
            { "AutoYRotation", new RangeParam{ value = 0, min = 0, max = 1 } },
            { "DeadZone", new Vector2Param{ value = Vector2.zero } },
            { "Orthographic", new BoolParam{ value = false } }
        };


            // These mode names become the keys of Transitions below. Because that loop walks this
            // map, any mode added or renamed here gets a transition entry without further changes.
            Params = new Dictionary<string, Dictionary<string, Param>>() {
            { "Default", DefaultParams },
            { "DefaultCar", DefaultCarParams },
            { "Distant", DistantParams },
            { "DistantCar", DistantCarParams },
            { "Top", TopParams },
            { "TopCar", TopCarParams }
        };

            // Built only after Params is assigned, because its keys are copied from Params.
            Transitions = new Dictionary<string, float>();

            foreach (KeyValuePair<string, Dictionary<string, Param>> pair in Params)
            {
                // Every mode gets the same 0.25 value, so the six modes yield six entries. Add
                // would throw on a duplicate key, but the keys come from a dictionary and are
                // already unique.
                Transitions.Add(pair.Key, 0.25f);
            }

            // Runs after both dictionaries are filled, so whatever it reads from DefaultConfigPath
            // has the freshly built tables and transitions to work against.
            Deserialize(DefaultConfigPath);

            // Called last, after the tables are built and the file is read, so the base class sees
            // the finished state.
            base.LoadDefault();
        }

        /// <summary>
        /// Unity calls this when the component wakes.
        /// </summary>
        override protected void Awake()
        {
            // Base initialization runs before LoadDefault, so anything the base Awake sets up is
            // in place before the tables are built and Deserialize is called.
            base.Awake();

            // Rebuilds the six mode tables and the transitions on every wake, then applies the
            // file read and the base default handling.
            LoadDefault();
        }
    }
}
