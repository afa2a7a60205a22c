/*
 * Demo menu: a text field holds the product, and the button calls Facebook canvas Pay for one
 * "purchaseitem" of it, with results sent to HandleResult.
 */
using Facebook.Unity;
using UnityEngine;

namespace Facebook.Unity.Example
{
	internal class Pay : MenuBase
	{
		private string payProduct = string.Empty;

		public Pay()
		{
		}

		protected override void GetGui()
		{
			base.LabelAndTextField("Product: ", ref this.payProduct);
			if (base.Button("Call Pay"))
			{
				this.CallFBPay();
			}
			GUILayout.Space(10f);
		}

		private void CallFBPay()
		{
			FB.Canvas.Pay(this.payProduct, "purchaseitem", 1, new int?(), new int?(), null, null, null, new FacebookDelegate<IPayResult>(this.HandleResult));
		}
	}
}
