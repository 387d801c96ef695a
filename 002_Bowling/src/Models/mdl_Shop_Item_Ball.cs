/*
 * A shop ball definition: its physical parameters, preferred and extra oil ids, spin-related
 * rotation arrays, trajectories and thumbnail colours. mdl_Item_Ball.BuyItem reads the rotation
 * arrays, polishing and conditionMax from here when a ball is bought.
 */
using FSerialize;
using System;
using System.Linq;

using UnityEngine;

namespace Models
{
    /// <summary>
    /// Модель шара в магазине
    /// </summary>
    public class mdl_Shop_Item_Ball : mdl_Shop_Item
    {
        public float RGmin;

        public float RGmax;

        public float RGmax1;

        public float centerMassDisp;

        public Vector3[] centerMassRotation;

        public Vector3[] drillingRotation;

        public float number;

        /// <summary>
        /// Предпочитаемая смазка
        /// </summary>
        public int oilIdForThisBall;

        /// <summary>
        /// Дополнительная смазка
        /// </summary>
        public int oilIdAdditional = 1;

        public Vector3[] angularVelocityRotation;
        public Vector3[] angularRotationGloveZ;
        public Vector3[] angularRotationGloveY;

        public BallTypes ballType;

        public Polishing polishing;

        public float maxVelocity;

        public float angularVecocityDiffPercent;

        public float velocityPercent;

        public bool ofrw;

        public int avreg;

        public bool texc;


		public float power;

		public float hook;

		public float lenght;

        public float conditionMax;

        
        public mdl_Ball_Trajectory[] ball_trajectory;


        /// <summary>
        /// Both thumbnail colours default to opaque mid-grey.
        /// </summary>
        public Color thumbsColorSmall = new Color(0.5f, 0.5f, 0.5f, 1.0f);

        public Color thumbsColorBig = new Color(0.5f, 0.5f, 0.5f, 1.0f);


        /// <summary>
        /// Конструктор, выделение памяти на сериализованые списки
        /// </summary>
        public mdl_Shop_Item_Ball() {
            Init();
        }

        /// <summary>
        /// Выделения памяти на сериализованые списки
        /// </summary>
        private void Init() {

            // Each rotation array gets one slot fewer than the number of SpinType names. If
            // SpinType had 4 names, every array would have length 3, with every element a zero
            // Vector3, the default for the struct.
            centerMassRotation = new Vector3[Enum.GetNames(typeof(SpinType)).Length - 1];
            centerMassRotation.Select(s => new Vector3(0, 0, 0));

            drillingRotation = new Vector3[Enum.GetNames(typeof(SpinType)).Length - 1];
            drillingRotation.Select(s => new Vector3(0, 0, 0));

            angularVelocityRotation = new Vector3[Enum.GetNames(typeof(SpinType)).Length - 1];
            angularVelocityRotation.Select(s => new Vector3(0, 0, 0));

            angularRotationGloveZ = new Vector3[Enum.GetNames(typeof(SpinType)).Length - 1];
            angularRotationGloveZ.Select(s => new Vector3(0, 0, 0));

            angularRotationGloveY = new Vector3[Enum.GetNames(typeof(SpinType)).Length - 1];
            angularRotationGloveY.Select(s => new Vector3(0, 0, 0));
        }
    }
}
