/*
 * An owned ball: it tracks throw counters, a condition value and the spin arrays taken from its
 * shop definition. BuyItem seeds the ball from a shop ball. WearOf applies one throw's wear or a
 * full restore, and CustomWearOf removes a given amount of condition.
 */
using FSerialize;

using UnityEngine;

namespace Models
{
    /// <summary>
    /// Модель шара в инвентаре
    /// </summary>
    public class mdl_Item_Ball : mdl_Item
    {
        public Vector3[] drillingRotationC;

        public int throughtCountTotal;

        public int throughtCountOil;

        public int throughtCountDamage;
        public SpinType spinType;
        public Vector3[] angularVelocityRotationC;
        public Vector3[] angularRotationGloveZC;
        public Vector3[] angularRotationGloveYC;
        public Polishing polishingC;

		public float axisTilt;
		public float axisRotation;
		public float RPM;
        public float power;
        public float hook;
        public float lenght;
        public float conditionMax;
        public float conditionCurrent;



        public mdl_Item_Ball() { }

        public mdl_Item_Ball(SpinType st)
        {
            spinType = st;
        }

        /// <summary>
        /// Купить шар
        /// </summary>
        /// <param name="msi"> Предмет с магазина</param>
        public override void BuyItem(mdl_Shop_Item msi, int ply_id = 0)
        {
            // After the base fills the shop id, owner id, type and unequipped flag, the three
            // throw counters are reset. This happens even when msi is not a shop ball, in which
            // case the method returns early and leaves every other field unchanged.
            base.BuyItem(msi, ply_id);
            mdl_Shop_Item_Ball sm = msi as mdl_Shop_Item_Ball;
            throughtCountTotal = 0;
            throughtCountOil = 0;
            throughtCountDamage = 0;
            if (sm == null)
                return;
            // These array assignments share the shop ball's arrays rather than copying them, so
            // changing an element through either object changes both.
            drillingRotationC = sm.drillingRotation;
            angularVelocityRotationC = sm.angularVelocityRotation;
            angularRotationGloveZC = sm.angularRotationGloveZ;
            angularRotationGloveYC = sm.angularRotationGloveY;

            conditionMax = sm.conditionMax;
            conditionCurrent = conditionMax;
			power = 0.0f;
			hook = 0.0f;
			lenght = 0.0f;

			axisTilt = 0.0f;
			axisRotation = 0.0f;
			// Condition starts full, and power, hook and length start at 0. RPM always starts at
			// 50, whatever the shop item says.
			RPM = 50.0f;
			polishingC = sm.polishing;
        }

        /// <summary>
        /// Износ шара
        /// </summary>
        /// <param name="is_restore_flag">Восстановить состояние</param>
        public override void WearOf(int is_restore_flag = 0)
        {
            // Any positive flag restores condition to conditionMax and leaves the counters
            // unchanged.
            if (is_restore_flag > 0)
            {
                conditionCurrent = conditionMax;
            }
            else
            {
                throughtCountTotal++;
                throughtCountOil++;
                throughtCountDamage++;

                // Subtracts 1 only while condition is above 0. All three counters still grow on
                // every call.
                if (conditionCurrent > 0.0f)
                    conditionCurrent -= 1.0f;
            }
        }

        public override void CustomWearOf(int amount, int is_restore_flag=0)
        {
            if (is_restore_flag > 0)
            {
                conditionCurrent = conditionMax;
            }
            else
            {
                // Clamps at zero. For example, condition 10 minus amount 4 gives 6, while amount
                // 12 gives 0. The throw counters are not touched here.
                if (conditionCurrent > amount)
                    conditionCurrent -= amount;
                else
                    conditionCurrent = 0.0f;
            }
        }
    }
}
