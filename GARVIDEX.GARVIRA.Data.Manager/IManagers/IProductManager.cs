/*
 * Declares product-side work: listing attributes, and updating products and prices. It also covers
 * replacing a product's attributes or a group's products, and inserting or updating overrides;
 * every write returns a success flag.
 */
using System;
using System.Collections.Generic;

namespace GARVIDEX.GARVIRA.Data.Manager.IManagers
{
    internal interface IProductManager
    {
        List<Attribute> GetAttributes();
        bool UpdateProduct(Product productData);
        bool InsertOrUpdateProductOverride(ProductOverride productOverride);
        bool UpdateProductPrice( int productId, decimal price);
        bool UpdateProductAttributes(List<ProductAttribute> listProductAttributes, int productId);
        bool UpdateGroupProducts(List<ProductGroup> listGroupProducts, int groupId);
    }
}
