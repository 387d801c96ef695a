/*
 * Animates one vertical slot reel that cycles through a list of prize entries and stops on a
 * chosen one. SetupSlots loads the prizes and lays slot objects around the center prize index.
 * SpinToReward or SpinToIndex then either snaps there or precomputes a roll distance and returns
 * the expected duration. FixedUpdate consumes that distance in fixed steps, then decelerates,
 * calling UpdateSlotPosition each step to move slots down and recycle the lowest one to the top
 * while the center index decreases. When motion stops, OnSpinEnded fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class FreespinReel : MonoBehaviour
    {
        #region Constants
        /// <summary>
        /// Distances per fixed step in layout units: full speed, the speed below which the reel
        /// stops, and the slowdown applied per step. With these values the slowdown lasts four
        /// steps.
        /// </summary>
        private const float MAX_SPEED = 75f;
        private const float STOP_SPEED = 37.5f;
        private const float DECELERATION_RATIO = 11.25f;
        /// <summary>
        /// Default spin length in seconds, used when no previous reel time is given.
        /// </summary>
        private const float SPIN_DURATION = 2f;
        #endregion

        #region Variables
        /// <summary>
        /// Distance moved in the current fixed step. During deceleration it also carries the
        /// falling speed.
        /// </summary>
        private float _spinStep = 0f;
        /// <summary>
        /// Remaining full-speed distance. FixedUpdate switches to deceleration once it reaches
        /// zero.
        /// </summary>
        private float _spinDistance = 0f;
        /// <summary>
        /// A first partial step that absorbs the remainder, so the rest of the full-speed distance
        /// is made of whole MAX_SPEED steps.
        /// </summary>
        private float _enteringSpinStep = 0f;
        /// <summary>
        /// Movement accumulated since the last slot recycle. A recycle happens once it exceeds half
        /// a slot.
        /// </summary>
        private float _moveOffset = 0f;
        /// <summary>
        /// Index into _rewards of the prize shown in the middle slot.
        /// </summary>
        private int _centerIndex = 0;
        #endregion

        #region Objects
        [SerializeField]
        private FreespinReelSlot _templateSlot;

        private RectTransform _rectTransform;

        private List<FreespinReelSlot> _rewardSlots = new List<FreespinReelSlot>();
        #endregion

        [SerializeField]
        private float _slotDelta = 150;
        private List<Models.mdl_Prize_Data> _rewards = new List<Models.mdl_Prize_Data>();

        public bool IsSpinned { get; private set; }
        public Action OnSpinEnded;

        /// <summary>
        /// Caches this transform as a RectTransform on first access.
        /// </summary>
        private RectTransform RectTransform
        {
            get
            {
                if (this._rectTransform == null)
                {
                    this._rectTransform = this.transform as RectTransform;
                }

                return this._rectTransform;
            }
        }


        /// <summary>
        /// Replaces the prize list, resets the center to prize index 10 and lays out the slots.
        /// Spins read _rewards, so this must run first.
        /// </summary>
        public void SetupSlots(Models.mdl_Prize_Data[] rewards)
        {
            this._rewards.Clear();
            this._rewards.AddRange(rewards);

            this._centerIndex = 10;
            this.IsSpinned = false;

            this.PlaceSlots();
        }

        /// <summary>
        /// Finds the first prize that matches on Type, Item and Count. If none matches, index stays
        /// at the current center, and the animated spin then rolls whole circles back to the same
        /// prize.
        /// </summary>
        public float SpinToReward(Models.mdl_Prize_Data reward, float previousSpinTime, bool animated = true)
        {
            int index = this._centerIndex;
            for (int i = 0, iMax = this._rewards.Count; i < iMax; i++)
            {
                var tempReward = this._rewards[i];
                if (tempReward.Type == reward.Type && tempReward.Item == reward.Item && tempReward.Count == reward.Count)
                {
                    index = i;
                    break;
                }
            }

            return this.SpinToIndex(index, previousSpinTime, animated);
        }

        /// <summary>
        /// Returns the spin duration in seconds. The non-animated path snaps the layout, fires
        /// OnSpinEnded immediately and returns 0.
        /// </summary>
        public float SpinToIndex(int index, float previousSpinTime, bool animated = true)
        {
            if (animated)
            {
                return StartSpinAnimation(index, previousSpinTime);
            }
            else
            {
                this._centerIndex = index;
                SetupToCenterIndex();
                HandleSpinEnded();
                return 0f;
            }
        }

        /// <summary>
        /// Returns the image of the slot showing the center prize, or null when no slot has that
        /// index, for example before layout.
        /// </summary>
        public MaskableGraphic GetCenterSlotImage()
        {
            for (int i = 0, iMax = this._rewardSlots.Count; i < iMax; i++)
            {
                if (this._rewardSlots[i].Index == this._centerIndex)
                {
                    return this._rewardSlots[i].SlotImage;
                }
            }
            return null;
        }

        /// <summary>
        /// Only precomputes distances and flags the reel; the actual motion happens in FixedUpdate.
        /// </summary>
        private float StartSpinAnimation(int targetIndex, float previousSpinTime)
        {
            float duration = this.CalculateSpinDuration(targetIndex, previousSpinTime);
            this.IsSpinned = true;
            this.SetMotionBlur(1f);

            return duration;
        }

        private void HandleSpinEnded()
        {
            if (this.OnSpinEnded != null)
            {
                this.OnSpinEnded();
            }
        }

        private void PlaceSlots()
        {
            this.UpdateSlotCount();
            this.SetupToCenterIndex();
        }

        /// <summary>
        /// Hides every slot, then reactivates only the ones the layout needs. SetupSlot grows the
        /// pool when it runs short.
        /// </summary>
        private void SetupToCenterIndex()
        {
            for (int i = 0, iMax = this._rewardSlots.Count; i < iMax; i++)
            {
                this._rewardSlots[i].gameObject.SetActive(false);
            }

            int slotIndex = 0;
            int stepIndex = 0;
            
            // The center slot goes at y 0, then one pair below and above is placed per step until
            // y falls to one spacing. With height 450 and spacing 150, y takes the values 375 and
            // 225, so two pairs are placed: five slots in all.
            float y = this.RectTransform.rect.height / 2f + this._slotDelta;
            slotIndex = this.SetupSlot(slotIndex, stepIndex, 0);
            for (; y > this._slotDelta; y -= this._slotDelta)
            {
                slotIndex = this.SetupSlot(slotIndex, stepIndex, 1);
                slotIndex = this.SetupSlot(slotIndex, stepIndex, -1);
                stepIndex++;
            }
        }

        /// <summary>
        /// Places slot slotIndex at stepDirection*(stepIndex+1) spacings below center: direction 0
        /// is the center, 1 is below and -1 is above. It shows the prize that many places after the
        /// center index, wrapped once around the list, and returns the next slot index.
        /// </summary>
        private int SetupSlot(int slotIndex, int stepIndex, int stepDirection)
        {
            Vector2 position = Vector3.zero;
            position.y -= this._slotDelta * (stepIndex + 1) * stepDirection;

            if (slotIndex >= this._rewardSlots.Count)
            {
                var slot = Instantiate(this._templateSlot, this._templateSlot.transform.parent);
                this._rewardSlots.Add(slot);
            }

            this._rewardSlots[slotIndex].RectTransform.anchoredPosition = position;
            this._rewardSlots[slotIndex].gameObject.SetActive(true);

            int rewardIndex = this._centerIndex + (stepIndex + 1) * stepDirection;
            if (rewardIndex < 0)
            {
                rewardIndex = this._rewards.Count + rewardIndex;
            }
            if (rewardIndex >= this._rewards.Count)
            {
                rewardIndex -= this._rewards.Count;
            }

            this._rewardSlots[slotIndex].SetupSlot(rewardIndex, this._rewards[rewardIndex]);
            return slotIndex = slotIndex + 1;
        }

        /// <summary>
        /// Resizes the pool by destroying or instantiating copies of the template, based on
        /// Ceil(height / spacing), then hides every slot. SetupToCenterIndex decides which slots
        /// are shown.
        /// </summary>
        private void UpdateSlotCount()
        {
            int slotCount = Mathf.CeilToInt(this.RectTransform.rect.height / this._slotDelta);
            int countDelta = this._rewardSlots.Count - slotCount;

            if (countDelta > 0)
            {
                int i = countDelta;
                while (i < this._rewardSlots.Count)
                {
                    Destroy(this._rewardSlots[i].gameObject);
                    this._rewardSlots.RemoveAt(i);
                }
            }
            else if (countDelta < 0)
            {
                for (int i = 0, iMax = Mathf.Abs(countDelta); i < iMax; i++)
                {
                    var slot = Instantiate(this._templateSlot, this._templateSlot.transform.parent);
                    this._rewardSlots.Add(slot);
                }
            }

            for (int i = 0, iMax = this._rewardSlots.Count; i < iMax; i++)
            {
                this._rewardSlots[i].gameObject.SetActive(false);
            }
        }

        private void SetMotionBlur(float percent)
        {
            for (int i = 0, iMax = this._rewardSlots.Count; i < iMax; i++)
            {
                this._rewardSlots[i].SetMotionBlur(percent);
            }
        }

        /// <summary>
        /// Plans the spin so it ends exactly on spinIndex. With fixedDeltaTime 0.02 and the 2 s
        /// default there are 100 steps, 4 of them decelerating. Those 4 cover 75*4 - 11.25*10 =
        /// 187.5, the same total FixedUpdate produces (63.75+52.5+41.25+30). Full speed covers
        /// (100-4)*75 = 7200, so the natural stop is at 7387.5. The extra distance makes the total
        /// equal the target offset plus whole circles. The returned time counts deceleration steps
        /// plus full-speed steps.
        /// </summary>
        private float CalculateSpinDuration(int spinIndex, float previousSpinTime)
        {
            float spinTime = 0f;
            this._spinStep = 0f;
            this._enteringSpinStep = 0f;
            this._moveOffset = 0f;

            float durationSpin = previousSpinTime <= 0f ? SPIN_DURATION : previousSpinTime;
            int totalCountStepStop = (int)(durationSpin / Time.fixedDeltaTime);
            int accelerationCountStep = Mathf.CeilToInt((MAX_SPEED - STOP_SPEED) / DECELERATION_RATIO);

            spinTime = accelerationCountStep * Time.fixedDeltaTime;

            // sum natural series for [0, accelerationCountStep]
            float accelerationDistance = MAX_SPEED * accelerationCountStep - DECELERATION_RATIO * Sum(accelerationCountStep);

            this._spinDistance = (totalCountStepStop - accelerationCountStep) * MAX_SPEED;

            var stopDistance = this._spinDistance + accelerationDistance;
            var circleDistance = this._rewards.Count * this._slotDelta;


            float partCircleDistance = 0f;
            // Distance the content must move down to bring spinIndex to the center, since each
            // half slot of downward motion lowers the center index. Center 10 and target 7 need 3
            // spacings. A target after the center wraps around, and the center itself needs a full
            // circle.
            if (spinIndex < this._centerIndex)
            {
                partCircleDistance = (this._centerIndex - spinIndex) * this._slotDelta;
            }
            else
            {
                partCircleDistance = (this._rewards.Count - (spinIndex - this._centerIndex)) * this._slotDelta;
            }
            
            // Example with 20 prizes at spacing 150 (circle 3000) and an offset of 450: 7387.5 -
            // 450 = 6937.5 reduces to 937.5, so 2062.5 is added. The total, 9450, equals 450 + 3 *
            // 3000.
            var leftDistance = this.GetLeftDistance(partCircleDistance, circleDistance, stopDistance);
            this._spinDistance += leftDistance;

            // Splitting off the remainder (2062.5 = 27 * 75 + 37.5) makes the first step 37.5 and
            // every later step 75. The full-speed distance therefore drains to zero on a step
            // boundary.
            int countAccelerationOffset = Mathf.FloorToInt(leftDistance / MAX_SPEED);
            this._enteringSpinStep = leftDistance - countAccelerationOffset * MAX_SPEED;

            spinTime += Mathf.CeilToInt(this._spinDistance / MAX_SPEED) * Time.fixedDeltaTime;

            return spinTime;
        }

        /// <summary>
        /// Returns the extra distance that makes rollDistance minus partCircleDistance plus the
        /// result a whole number of circles. A difference that is already a positive whole multiple
        /// returns 0, and a difference of 0 returns one full circle.
        /// </summary>
        private float GetLeftDistance(float partCircleDistance, float circleDistance, float rollDistance)
        {
            var delta = rollDistance - partCircleDistance;
            for (; delta > circleDistance; delta -= circleDistance)
            { }

            return circleDistance - delta;
        }

        /// <summary>
        /// Returns 1 + 2 + ... + value, for example 10 for 4, and 0 for zero or negative input.
        /// </summary>
        private int Sum(int value)
        {
            int result = 0;
            for (int i = 0, iMax = value; i < iMax; i++)
            {
                result += i + 1;
            }
            return result;
        }

        /// <summary>
        /// Moves every slot down by step and tracks the lowest one. Once accumulated motion passes
        /// half a spacing, the center index steps back by one, wrapping to the last prize. The
        /// lowest slot then jumps up by spacing times slot count and takes the prize (count-1)/2
        /// before the center, for example center-2 with five slots. Only one slot is recycled per
        /// call.
        /// </summary>
        private void UpdateSlotPosition(float step)
        {
            FreespinReelSlot firstSlot = null;
            Vector3 currentPosition;
            Vector3 firstSlotPosition;

            for (int i = 0, iMax = this._rewardSlots.Count; i < iMax; i++)
            {
                currentPosition = this._rewardSlots[i].RectTransform.anchoredPosition;
                currentPosition.y -= step;
                this._rewardSlots[i].RectTransform.anchoredPosition = currentPosition;

                if (firstSlot == null)
                {
                    firstSlot = this._rewardSlots[i];
                }
                else
                {
                    firstSlotPosition = firstSlot.RectTransform.anchoredPosition;
                    if (currentPosition.y < firstSlotPosition.y)
                    {
                        firstSlot = this._rewardSlots[i];
                    }
                }
            }

            this._moveOffset += step;
            float halfSlotDeltaPosition = this._slotDelta / 2f;
            if (this._moveOffset > halfSlotDeltaPosition)
            {
                this._centerIndex--;
                if (this._centerIndex < 0)
                {
                    this._centerIndex = this._rewards.Count - 1;
                }

                firstSlotPosition = firstSlot.RectTransform.anchoredPosition;
                firstSlotPosition.y += this._slotDelta * this._rewardSlots.Count;
                firstSlot.RectTransform.anchoredPosition = firstSlotPosition;

                int rewardIndex = this._centerIndex - (this._rewardSlots.Count - 1) / 2;
                if (rewardIndex < 0)
                {
                    rewardIndex = this._rewards.Count + rewardIndex;
                }
                firstSlot.SetupSlot(rewardIndex, this._rewards[rewardIndex]);

                this._moveOffset -= this._slotDelta;
            }
        }

        /// <summary>
        /// Runs three phases on the fixed timestep. First come full-speed steps, starting with the
        /// entering remainder, until _spinDistance is used up. Next, DECELERATION_RATIO is
        /// subtracted while the step is above STOP_SPEED, with blur fading along with it. Finally a
        /// zero step clears blur, drops IsSpinned and fires OnSpinEnded after the last position
        /// update.
        /// </summary>
        private void FixedUpdate()
        {
            if (this.IsSpinned)
            {
                if (this._spinDistance > 0f)
                {
                    if (this._enteringSpinStep > 0f)
                    {
                        this._spinStep = this._enteringSpinStep;
                        this._enteringSpinStep = 0f;
                    }
                    else
                    {
                        this._spinStep = MAX_SPEED;
                    }
                    this._spinDistance -= this._spinStep;

                }
                else if (this._spinStep > STOP_SPEED)
                {
                    this._spinStep -= DECELERATION_RATIO;
                    // Blur fraction above the stop speed: a step of 63.75 gives 0.7 and 41.25
                    // gives 0.1.
                    float motionPercent = (this._spinStep - STOP_SPEED) / STOP_SPEED;
                    this.SetMotionBlur(motionPercent);
                }
                else
                {
                    this._spinStep = 0f;
                    this.SetMotionBlur(0f);
                    this.IsSpinned = false;
                }

                this.UpdateSlotPosition(this._spinStep);
                if (!this.IsSpinned)
                {
                    this.HandleSpinEnded();
                }
            }
        }
    }
}
