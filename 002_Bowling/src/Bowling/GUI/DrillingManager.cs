/*
 * Drives the ball drilling screen. Init loads the current ball and its shop record, sets the
 * weight slider and power dots from the record's number, prepares the ball renderer and orients
 * it. After that, Update spins the ball at its RPM while the screen is active. Moving the weight
 * slider writes a new rounded number back into the shop record and reapplies mass through the
 * floating menu's data object.
 */
using UISystem;
using UnityEngine;
using UnityEngine.UI;
using Models;
using Managers;

namespace Bowling.GUI
{
    public class DrillingManager : FloatinMenuWnd
    {
        private mdl_Item_Ball ballItem;
        private mdl_Shop_Item_Ball bdd;

        /// <summary>
        /// Gates both the Update spin and the value-change handlers. It stays false while Init
        /// writes slider values, so handler calls made during setup do nothing, and Hide clears it
        /// again.
        /// </summary>
        private bool doValueChange;

        [Header("Sliders")]
        [SerializeField]
        ReleaseSlider sliderHook;
        [SerializeField]
        ReleaseSlider sliderSurface;
        [SerializeField]
        ReleaseSlider sliderLenght;

        [Space(5), Header("Dots")]
        [SerializeField]
        DrillingDots drillingHook;
        [SerializeField]
        DrillingDots drillingPower;
        [SerializeField]
        DrillingDots drillingLenght;

        [Space(5)]
        [SerializeField]
        Text condition;

        [Space(5)]
        [SerializeField]
        GameObject Ball;

        public override void Refresh()
        {

        }
        public override void Init()
        {
            doValueChange = false;

            ballItem = ClientItemManager.getCurrentBall();
            bdd = (mdl_Shop_Item_Ball)ClientItemManager.getShopItem(ballItem);

            managePower();
            manageLenght();
            manageHoock();

            doValueChange = true;

            InventaryData._instance.prepareBallRenderer(Ball, bdd);
            BallDescription.prepareIndication(Ball, ballItem.drillingRotationC[(int)ballItem.spinType], ballItem.angularVelocityRotationC[(int)ballItem.spinType], bdd.centerMassRotation[(int)ballItem.spinType]);
            // Rotations apply right to left: first the tilt about Y, then the axis rotation about
            // Z, then a 90 degree turn about X.
            Ball.transform.rotation = Quaternion.Euler(90f, 0f, 0f) * Quaternion.Euler(0f, 0f, ballItem.axisRotation) * Quaternion.Euler(0f, -ballItem.axisTilt, 0f);
        }

        private void manageHoock()
        {
        }
        private void manageLenght()
        {
        }
        private void managePower()
        {
            sliderSurface.slider.value = (bdd.number - GameParams.MIN_WEIGHT) / (GameParams.MAX_WEIGHT - GameParams.MIN_WEIGHT);
            // The dot count is one-based, so a number equal to MIN_WEIGHT lights one dot.
            drillingPower.ApplyState((bdd.number - GameParams.MIN_WEIGHT + 1), false);
        }

        public override void Hide()
        {
            doValueChange = false;
        }
    
        public override void connectionStateChange()
        {

        }

    void Update()
    {
            if (doValueChange)
            {
                // Converts RPM to degrees per frame: RPM * 2π / 60 gives radians per second, which
                // is multiplied by deltaTime and Rad2Deg. At 300 RPM the ball turns 1800 degrees
                // per second.
                Ball.transform.Rotate(Vector3.right, ballItem.RPM * 2 * Mathf.PI / 60 * Time.deltaTime * Mathf.Rad2Deg, Space.World);
            }
        }

        public void valueChangeGritt(float value)
        {
            if (doValueChange)
            {
                // Inverse of the mapping in managePower. A slider value in 0..1 is scaled back
                // into MIN_WEIGHT..MAX_WEIGHT and rounded, so 0.5 lands halfway through the range.
                float numbVal = value * (GameParams.MAX_WEIGHT - GameParams.MIN_WEIGHT) + GameParams.MIN_WEIGHT;
                bdd.number = Mathf.RoundToInt(numbVal);
                drillingPower.ApplyState((bdd.number - GameParams.MIN_WEIGHT + 1), false);
                applyMass();
            }
        }

        void applyMass()
        {
            floatingMenu.dataObject.applyMassToBall();
        }

        public void valueChangeLenght(float value)
        {
            if (doValueChange)
            {
                float numbVal = value * (GameParams.MAX_LENGHT - GameParams.MIN_LENGHT) + GameParams.MIN_LENGHT;
            }
        }

        public void valueChangeHook(float value)
        {
            if (doValueChange)
            {
                float numbVal = value * (GameParams.MAX_HOOK - GameParams.MIN_HOOK) + GameParams.MIN_HOOK;
            }
        }
    }
}
