/*
 * Paints a row of dot images to show a fractional value. Whole units become yellow dots, a
 * leftover fraction becomes a half dot, and the remaining dots are set empty. ApplyState draws one
 * value. ApplyStateRed adds a second value in red, which either extends past the first or falls
 * short of it. Both methods index dotsButtons directly, so the values they receive must fit within
 * that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Bowling.GUI
{
    public class DrillingDots : MonoBehaviour
    {
        [Header("Sprites")]
        public Sprite empty;
        public Sprite yellow;
        public Sprite red;
        public Sprite yellowred;
        public Sprite yellowempty;
        public Sprite redempty;

        [Space(5), Header("Dots")]
        [SerializeField] List<Image> dotsButtons;

        /// <summary>
        /// Fills floor(activeDots) yellow dots, then adds a half dot when activeDots plus 0.25
        /// rounds above that count. For example, 2.5 gives yellow dots 0 and 1, RoundToInt(2.75)=3
        /// makes dot 2 a half dot, and dots from 3 on are empty. A value of 2.2 rounds 2.45 to 2
        /// and draws no half dot. useRed only chooses which half sprite is used.
        /// </summary>
        public void ApplyState(float activeDots, bool useRed = false)
        {
            int intActive = Mathf.FloorToInt(activeDots);
            for (int i = 0; i < intActive; i++)
            {
                this.dotsButtons[i].sprite = this.yellow;
            }
            if (intActive < Mathf.RoundToInt(activeDots + 0.25f))
            {
                if (useRed)
                {
                    this.dotsButtons[intActive].sprite = this.yellowred;
                } else
                {
                    this.dotsButtons[intActive].sprite = this.yellowempty;
                }
                intActive = Mathf.RoundToInt(activeDots + 0.25f);
            }
            for (int i = intActive; i < this.dotsButtons.Count; i++)
            {
                this.dotsButtons[i].sprite = this.empty;
            }
        }
        /// <summary>
        /// When totalWithRed is at least activeDots, red runs from the end of the yellow part up to
        /// totalWithRed. For example, activeDots 2 and totalWithRed 4.5 give yellow dots 0-1, red
        /// dots 2-3, dot 4 as redempty (4.75 rounds to 5) and empty from 5. Otherwise the yellow
        /// run stops at Ceil(totalWithRed) and red fills up to activeDots.
        /// </summary>
        public void ApplyStateRed(float activeDots, float totalWithRed)
        {
            if (activeDots <= totalWithRed)
            {
                int intActive = Mathf.FloorToInt(activeDots);
                for (int i = 0; i < intActive; i++)
                {
                    this.dotsButtons[i].sprite = this.yellow;
                }
                if (intActive < Mathf.RoundToInt(activeDots + 0.25f))
                {
                    // The half dot at the yellow boundary is split yellow/red only when red
                    // continues past it.
                    if (totalWithRed > activeDots + 0.25f)
                    {
                        this.dotsButtons[intActive].sprite = this.yellowred;
                    } else
                    {
                        this.dotsButtons[intActive].sprite = this.yellowempty;
                    }                    
                    intActive = Mathf.RoundToInt(activeDots + 0.25f);
                }

                int intActiveT = Mathf.FloorToInt(totalWithRed);
                if (totalWithRed > activeDots + 0.25f)
                {
                    for (int i = intActive; i < intActiveT; i++)
                    {
                        this.dotsButtons[i].sprite = this.red;
                    }
                    if (intActiveT < Mathf.RoundToInt(totalWithRed + 0.25f))
                    {
                        this.dotsButtons[intActiveT].sprite = this.redempty;
                    }                    
                }
                intActiveT = Mathf.RoundToInt(totalWithRed + 0.25f);
                for (int i = intActiveT; i < this.dotsButtons.Count; i++)
                {
                    this.dotsButtons[i].sprite = this.empty;
                }
                
            }
            else
            {
                // Example: activeDots 3.5 and totalWithRed 2 give yellow dots 0-1 and red at 2 and
                // 3. Dot 3 is then replaced by redempty because 3.75 rounds to 4.
                int intActiveT = Mathf.CeilToInt(totalWithRed);
                for (int i = 0; i < intActiveT; i++)
                {
                    this.dotsButtons[i].sprite = this.yellow;
                }
                for (int i = intActiveT; i < activeDots; i++)
                {
                    this.dotsButtons[i].sprite = this.red;
                }
                intActiveT = Mathf.RoundToInt(activeDots + 0.25f);
                if (intActiveT > activeDots)
                {
                    this.dotsButtons[intActiveT - 1].sprite = this.redempty;
                }
                for (int i = intActiveT; i < this.dotsButtons.Count; i++)
                {
                    this.dotsButtons[i].sprite = this.empty;
                }
            }
        }

    }
}
