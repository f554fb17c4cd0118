/*
 * Builds the store list once and reuses it on later openings. The first Init turns
 * UserService.StoreProductList into element views, skipping Bundle, Stone and SellerBundle types
 * and disabled products, sorted by Order. Later Init calls only re-establish each element's
 * subscriptions, which Close clears. IsPurchasing is the flag that element views and the bundle
 * panel set before an IAP request and check to avoid sending another.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using VELTEVEX.Business;

namespace VELTEVEX.Views
{
	public class StorePanelView : BaseTogglePanelView
	{
		public LayoutGroup StoreElementGrid;
		public GameObject StoreElementPrefab;
		public GameObject StorePackageElementPrefab;

		/// <summary>
		/// Element views in display order: they are created in sorted order and parented to the
		/// grid one after another.
		/// </summary>
		public List<IStoreElementView> List = new List<IStoreElementView>();
        public bool IsPurchasing { get; set; }

		private bool _inited = false;

        public void Init()
        {
			if (!_inited)
			{
                IsPurchasing = false;
				_inited = true;

				// Each view is created and parented inside the query as ToList runs it.
				List = (from x in UserService.StoreProductList
				        where x.ProductType != "Bundle" && x.ProductType != "Stone" && x.ProductType != "SellerBundle" && !x.Disable
				        orderby x.Order ascending
				        select CreateElementView(x)).ToList();
			}
			else
			{
				foreach (IStoreElementView view in List)
				{
					view.Resubscribe();
				}
			}
			// Scrolls the content back to the top on every Init.
			RectTransform layoutRt = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
			layoutRt.anchoredPosition = new Vector2(layoutRt.anchoredPosition.x, 0.0f);
			RefreshLanguage();
		}
		public IStoreElementView CreateElementView(StoreProduct storeProduct)
		{
			IStoreElementView storeElementView = null;
			GameObject clone = null;
			// PackageBundle products get the package prefab; every other type gets the standard
			// card.
			if (storeProduct.ProductType == "PackageBundle")
			{
				clone = GameObject.Instantiate(StorePackageElementPrefab);
				StorePackageElementView elementView = clone.GetComponent<StorePackageElementView>();
				elementView.Init(storeProduct);
				storeElementView = elementView;
			}
			else
			{
				clone = GameObject.Instantiate(StoreElementPrefab);
				StoreElementView elementView = clone.GetComponent<StoreElementView>();
				elementView.Init(storeProduct);
				storeElementView = elementView;
			}
			clone.transform.SetParent(StoreElementGrid.transform);
			// SetParent keeps the world transform by default, so the scale is reset to 1 under the
			// grid.
			clone.transform.localScale = Vector3.one;
			return storeElementView;
		}
		public override void Close()
		{
			foreach(IStoreElementView elementView in List)
			{
				// Clears every element's subscriptions; the next Init restores them through
				// Resubscribe.
				elementView.ClearDisposables();
			}
			base.Close();
		}
		public override void RefreshLanguage()
		{
			foreach (IStoreElementView elementView in List)
			{
				elementView.RefreshLanguage();
			}
			base.RefreshLanguage();
		}
	}
}
