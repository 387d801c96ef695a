/*
 * Example menu that calls Facebook Canvas Pay for the product typed into the text field, with
 * action purchaseitem and quantity 1, routing the result to HandleResult.
 */
using UnityEngine;
using Facebook.Unity;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        /// <summary>
        /// Empty until the user types; passed to FB.Canvas.Pay as typed.
        /// </summary>
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                null,  // quantityMin
                null,  // quantityMax
                null,  // requestId
                null,  // pricepointId
                null,  // testCurrency
                this.HandleResult);
        }
    }
}
