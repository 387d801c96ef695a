using UnityEngine;
using Client.Core;
using System;
using System.Collections;
using System.Collections.Generic;

using Client.ResourceSystem;
using Managers;
#if UNITY_IOS || UNITY_ANDROID
using UnityEngine.Purchasing;
using Stores;
#endif
namespace Client.Core
{
    public class Director : IDirectorHelperOwner
    {
        public Scheduler GlobalScheduler { get; private set; }
        public Scheduler StateScheduler { get; private set; }
        public TickTimer SimpleTimer { get; private set; }

        private DataObject _dataObject;

        public DataObject DataObject
        {
            get
            {
                if (_dataObject == null)
                {
                    _dataObject = GetDataObject();
                }
                return _dataObject;
            }
        }

        public delegate void OnApplicationFocusEvent(bool focusStatus);
        public event OnApplicationFocusEvent OnApplicationFocusChanged;

        private static Director _instance;
        public static Director Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Director();
                }
                return _instance;
            }
        }

        private DirectorHelperBehaviour behaviour;
        protected Director()
        {
            GlobalScheduler = new Scheduler();
            StateScheduler = new Scheduler();
            SimpleTimer = new TickTimer();

            GameObject go = new GameObject("Director", typeof(DirectorHelperBehaviour));
            GameObject.DontDestroyOnLoad(go);

            behaviour = go.GetComponent<DirectorHelperBehaviour>();
            behaviour.Owner = this;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (behaviour != null)
            {
                behaviour.StopCoroutine(routine);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (behaviour != null)
            {
                return behaviour.StartCoroutine(routine);
            }
            return null;
        }

        DataObject GetDataObject()
        {
            DataObject data = UnityEngine.Object.FindObjectOfType<DataObject>();
            return data;
        }

        void IDirectorHelperOwner.Update()
        {
            this.GlobalScheduler.Update();
            this.StateScheduler.Update();
        }

        void IDirectorHelperOwner.OnDestroy()
        {
            this.GlobalScheduler.UnscheduleAll(false);
            this.StateScheduler.UnscheduleAll(false);
            behaviour = null;
        }

        void IDirectorHelperOwner.OnApplicationFocus(bool focusStatus)
        {
            if (OnApplicationFocusChanged != null)
            {
                OnApplicationFocusChanged(focusStatus);
            }
        }
    }

    public class DirectorHelperBehaviour : MonoBehaviour
    {
        [System.NonSerialized]
        public IDirectorHelperOwner Owner;

        void Update()
        {
            Owner.Update();
        }

        void OnDestroy()
        {
            if (Owner != null)
            {
                Owner.OnDestroy();
            }
        }

        void OnApplicationFocus(bool focusStatus)
        {
            Owner.OnApplicationFocus(focusStatus);
        }
    }
}
