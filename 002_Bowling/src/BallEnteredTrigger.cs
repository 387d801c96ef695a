/*
 * When the shared rolled-out ball enters this trigger, the ball is moved back to initialPosition,
 * stopped and hidden. startBallVikat shows that same object again and dresses it from an inventory
 * ball and its shop entry. Both paths act on the one object held in
 * InventaryData._instance.roolOutRenderer.
 */
using UnityEngine;

public class BallEnteredTrigger : MonoBehaviour {
    public RunPsycsTest test;
    public GameObject initialPosition;
    public void OnTriggerEnter(Collider other){
        GameObject roolOutBall = InventaryData._instance.roolOutRenderer;

        if (other.gameObject == roolOutBall) {
            deactivateBalls();
        }

    }
    public void deactivateBalls() {
        GameObject roolOutBall = InventaryData._instance.roolOutRenderer;
        // Resetting position and both velocities before SetActive(false) means the next activation
        // starts at rest at initialPosition instead of carrying over motion.
        roolOutBall.transform.position = initialPosition.transform.position;
        roolOutBall.GetComponent<Rigidbody>().velocity = Vector3.zero;
        roolOutBall.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        roolOutBall.SetActive(false);

    }
	
    public void startBallVikat(int inv_id) {
        Models.mdl_Item currentball = ClientItemManager.getItem(inv_id);
 
        if (currentball!=null) {
                        
            // Both casts require the item to be a ball item and its shop entry a ball shop item;
            // any other type throws InvalidCastException.
            Models.mdl_Item_Ball _iball = (Models.mdl_Item_Ball)currentball;
            Models.mdl_Shop_Item currentball_shop_data = ClientItemManager.getShopItemById(currentball.item_id);
            Models.mdl_Shop_Item_Ball _iballshop = (Models.mdl_Shop_Item_Ball)currentball_shop_data;

            GameObject bw = InventaryData._instance.roolOutRenderer;
            bw.SetActive(true);

            InventaryData._instance.prepareBallRenderer(bw,_iballshop);

            // spinType, cast to int, indexes all three arrays, so each must have an entry for the
            // ball's spin type.
            BallDescription.prepareIndication(bw,_iball.drillingRotationC[(int)_iball.spinType],_iball.angularVelocityRotationC[(int)_iball.spinType],_iballshop.centerMassRotation[(int)_iball.spinType]);
        }
    }
}
