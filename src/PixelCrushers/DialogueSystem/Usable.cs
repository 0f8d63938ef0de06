/*
 * Marks an object the player can use and supplies what the HUD shows for it: a name, a button
 * sprite, an offset and a maximum use distance. IsShow decides, per object type, whether the
 * object may be selected. The name can be hidden, or made dynamic through Dialogue System markup.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    /// <summary>
    /// Represents an object that can be selected by a UsableSelectorHUD and used by the player.
    /// </summary>
    [AddComponentMenu("Dialogue System/Actor/Usable")]
    [RequireComponent(typeof(OverrideActorName))]
    public class Usable : MonoBehaviour
    {
        // Basic info:

        /// <summary>
        /// The object's name.
        /// </summary>
        public string overrideName;

        /// <summary>
        /// This component is kept in step by SetName. In Start its name seeds overrideName when
        /// none has been set.
        /// </summary>
        private OverrideActorName overrideActorName;

        /// <summary>
        /// Overrides the use message for this object.
        /// </summary>
        public string overrideUseMessage;

        public Sprite useSprite;
        public Vector3 offset;
        public bool showName = true;
        public float maxUseDistance = 5;

        public enum Type { Car, Customer, Other }
        public Type type = Type.Other;

        [HideInInspector]
        public UsableUI ui;


        // Public properties:

        public string GetName()
        {
            // "Unknown" is the value SetName stores for an invisible name, so it yields null just
            // like an empty or hidden name. Callers show their no-name panel in that case.
            if (!showName || overrideName == "Unknown" || string.IsNullOrEmpty(overrideName))
            {
                return null;
            }
            else if (overrideName.Contains("[lua") || overrideName.Contains("[var"))
            {
                // Names containing "[lua" or "[var" are run through the Dialogue System text
                // formatter with the master database's emphasis settings.
                return PixelCrushers.DialogueSystem.FormattedText.Parse(overrideName, DialogueManager.MasterDatabase.emphasisSettings).text;
            }
            else
            {
                return overrideName;
            }
        }

        CustomerLogic customer;

        // Methods:

        public void Start()
        {
            // The customer is cached for IsShow, which checks the customer's trust.
            customer = GetComponent<CustomerLogic>();
            overrideActorName = GetComponent<OverrideActorName>();
            // Record any initial overrideName from an existing OverrideActorName component:
            if (string.IsNullOrEmpty(overrideName) && overrideActorName != null) overrideName = overrideActorName.overrideName;
        }

        public bool IsShow()
        {
            switch (type)
            {
                case Type.Car:
                    // Cars are selectable only while the car manager reports them drivable.
                    // Customers are selectable while their area is active or their trust is above
                    // 0. Other objects always pass here, even when disabled.
                    return enabled && CarManager.Instance.drivable;
                case Type.Customer:
                    return enabled && (CustomerManager.Instance.IsAreaActive || (customer != null && customer.info.npcTrust > 0));
                case Type.Other:
                    return true;
                default:
                    return true;
            }
        }

        public void SetName(string newName, bool visible)
        {
            overrideActorName = GetComponent<OverrideActorName>();
            // The actor name always receives the real name; only overrideName, which GetName
            // reads, becomes "Unknown" when the name is hidden.
            if (overrideActorName != null) overrideActorName.overrideName = newName;
            if (visible)
            {
                overrideName = newName;
            }
            else
            {
                overrideName = "Unknown";
            }
        }

        public void ShowName(string doShow)
        {
            // Only the exact lowercase string "true" shows the name, so "True" hides it.
            showName = (doShow.Equals("true"));
        }
    }
}
