/*
 * Modal "processing" window that drives an in-app purchase through IABAndroid. Instantiate creates
 * it and calls BuyItem, which stores the product id and asks whether billing is available. The
 * billing-supported handler then starts the purchase or reports failure. Success, cancellation and
 * failure each raise the static OnSuccess or OnFailed event and destroy the window, and OnDestroy
 * removes the handlers added in Awake. While waiting, each GUI pass draws a spinning thumb.
 */
using UnityEngine;
using System;

namespace GUIWindow
{
    [AddComponentMenu("GUI/Windows/Processing")]
    public class Processing : MonoBehaviour
    {
        int m_UniqueId;
        int m_Level;
        /// <summary>
        /// This is the last centred window rectangle; OnGUI sets it and OnWindow uses it to place
        /// the spinner.
        /// </summary>
        Rect m_Rect;

        public static event Action<string> OnSuccess;
        public static event Action OnFailed;

        string m_ProductID;

        public static void Instantiate(string _InAppItem)
        {
            Processing Result = Utils.CreateGameObject<Processing>(null, "ProcessingWindow");

            Result.BuyItem(_InAppItem);
        }

        void Awake()
        {
            // The object is kept across scene loads so its purchase handlers stay subscribed until
            // the window is destroyed.
            DontDestroyOnLoad(this);
            IABAndroidManager.billingSupportedEvent += HandleBillingSupportedEvent;
            IABAndroidManager.purchaseSucceededEvent += HandlePurchaseSucceeded;
            IABAndroidManager.purchaseCancelledEvent += HandlePurchaseCancelled;
            IABAndroidManager.purchaseFailedEvent += HandlePurchaseFailed;
        }

        // Use this for initialization
        void Start()
        {
            m_UniqueId = GUIManager.instance.UniqueId;
        }

        void OnEnable()
        {
            m_Level = GUIManager.instance.PushModal();
        }

        void OnDisable()
        {
            GUIManager.instance.PopModal(m_Level);
        }

        void OnDestroy()
        {
            IABAndroidManager.billingSupportedEvent -= HandleBillingSupportedEvent;
            IABAndroidManager.purchaseSucceededEvent -= HandlePurchaseSucceeded;
            IABAndroidManager.purchaseCancelledEvent -= HandlePurchaseCancelled;
            IABAndroidManager.purchaseFailedEvent -= HandlePurchaseFailed;
        }

        void OnGUI()
        {
            if ( !GUIManager.instance.PrepareGUI(m_Level) )
                return;

            GUIWrapper.setupScreenMatrix();

            GUIStyle windowStyle = GUI.skin.GetStyle("window_processing");
            if ( windowStyle != null )
            {
                m_Rect = new Rect(( GUIWrapper.screenWidth - windowStyle.normal.background.width ) / 2, 
                                  ( GUIWrapper.screenHeight - windowStyle.normal.background.height ) / 2,
                                  windowStyle.normal.background.width, windowStyle.normal.background.height);
                
                GUI.Window( m_UniqueId, m_Rect, OnWindow, GUIContent.none, windowStyle);
            }

            GUIWrapper.resetScreenMatrix();
        }

        void OnWindow(int _ID)
        {
            GUIStyle thumbStyle = GUI.skin.GetStyle("thumb_processing");
            Matrix4x4 thumbMatrix = Matrix4x4.identity;
            // The angle grows by 100 degrees per second of real time and wraps at 360: 4.5 s gives
            // 450, which wraps to 90. Real time keeps the thumb turning even when timeScale is 0.
            Quaternion thumbRotation = Quaternion.AngleAxis( Mathf.Repeat(Time.realtimeSinceStartup * 100, 360), Vector3.forward );
            // The translation is the window centre minus the rotated point (m_Rect.x + half thumb
            // width, m_Rect.y + half thumb height). That maps this point onto the window centre,
            // so the thumb turns around it.
            thumbMatrix.SetTRS( new Vector3( m_Rect.x + m_Rect.width / 2, m_Rect.y + m_Rect.height / 2, 0 ) - 
                                    thumbRotation * new Vector3(m_Rect.x + thumbStyle.normal.background.width / 2, m_Rect.y + thumbStyle.normal.background.height / 2), 
                                thumbRotation, Vector3.one );

            // The previous matrix is restored after the label so the rotation affects only the
            // thumb.
            Matrix4x4 oldMatrix = GUI.matrix;
            GUI.matrix *= thumbMatrix;
            GUI.Label( Utils.StyleToRect( 0, 0, "thumb_processing" ), GUIContent.none, (GUIStyle)"thumb_processing" );
            GUI.matrix = oldMatrix;

            if (GUIManager.instance.IsFront(m_Level))
                GUI.BringWindowToFront( _ID );
        }

        public void BuyItem( string _InAppItem )
        {
            m_ProductID = _InAppItem;
            // The purchase itself starts only in HandleBillingSupportedEvent, once availability is
            // known.
            IABAndroid.startCheckBillingAvailableRequest();
        }

        void HandleBillingSupportedEvent (bool _Support)
	    {
            Debug.Log( "GUIPayment::HandleBillingSupportedEvent(" + _Support + ")" );

            if ( _Support )
            {
                IABAndroid.purchaseProduct( m_ProductID );
            }
            else
            {
                // Missing billing support counts as failure: listeners get OnFailed and the window
                // closes.
                if( OnFailed != null )
                    OnFailed();

                Destroy( gameObject );
            }
	    }

        void HandlePurchaseSucceeded (string _ProductID)
	    {
            Debug.Log( "GUIPayment::HandlePurchaseSucceeded" );
            
            if ( OnSuccess != null )
                OnSuccess( _ProductID );

            Destroy( gameObject );
	    }

        /// <summary>
        /// Cancellation raises the same OnFailed event as failure, so listeners cannot tell the two
        /// apart through these events.
        /// </summary>
        void HandlePurchaseCancelled (string _ProductID)
	    {
            Debug.Log( "GUIPayment::HandlePurchaseCancelled" );

            if ( OnFailed != null )
                OnFailed();

            Destroy( gameObject );
	    }

        void HandlePurchaseFailed (string _ProductID)
	    {
            Debug.Log( "GUIPayment::HandlePurchaseFailed" );

            if ( OnFailed != null )
                OnFailed();

            Destroy( gameObject );
	    }
    }
}
