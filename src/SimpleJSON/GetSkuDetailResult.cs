/*
 * Parses a product-details response JSON. On success it builds a ProductDetail for each entry of
 * the products array, kept in order; otherwise it keeps the error.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleJSON
{
	public class GetSkuDetailResult
	{
		bool _success;
		List<ProductDetail> _products;
		InAppError _error;

		public static GetSkuDetailResult FromJson(string json)
		{
			var root = JSON.Parse(json);
			GetSkuDetailResult result = new GetSkuDetailResult();
			result._success = root["success"].AsBool;
			// On failure the product list stays null, and on success the error stays null, so
			// callers should check IsSuccess first.
			if (result._success)
			{
				var productsJsonArray = root["products"].AsArray;
				result._products = new List<ProductDetail>();
				for (int i = 0; i < productsJsonArray.Count; i++)
				{
					result._products.Add(ProductDetail.FromJsonNode(productsJsonArray[i]));
				}

			}
			else
			{
				result._error = InAppError.Create(root["error"]);
			}
			return result;
		}

		public bool IsSuccess() { return _success; }
		public List<ProductDetail> GetProductsDetails()
		{
			return _products;
		}
		public InAppError GetError() { return _error; } 
	}
}
