/*
 * Keeps the product menu data in the database in step with incoming values: products, product
 * overrides, users, attributes, and the link rows that tie products and overrides to attributes
 * and groups to products. Single-row methods look the row up by an id, queue an insert when none
 * is found or copy fields onto the tracked row otherwise, then call ContextHelper.SubmitChanges.
 * The list methods replace a whole set of link rows: a private helper deletes by id through a
 * context method and calls ContextHelper.ReInitializeDataModel, then the new rows are queued and
 * submitted within the same TransactionScope. All data work goes through the shared
 * ContextHelper.DataContext, and every public method catches its own exceptions, logs them and
 * reports failure through its return value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using GARVIDEX.GARVIRA.Data.Manager.IManagers;
using log4net;
using log4net.Ext.GARVIDEX;

namespace GARVIDEX.GARVIRA.Data.Manager.Managers
{
    /// <summary>
    /// Represents the mechanisms by which we get and set the menu configuration of the GARVIRA system.
    /// </summary>
    class ProductManager : IProductManager
    {

        /// <summary>
        /// One static logger for the class, named after the declaring type found by reflection when
        /// the class is first initialised, and shared by every instance.
        /// </summary>
        private static readonly IAVTLog Log = GARVIDEXLogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Methods.


        /// <summary>
        /// Reads the whole Attribute table into a new list.
        /// </summary>
        public List<Attribute> GetAttributes()
        {
            Log.Enter("                GetAttributes()");
            try
            {
                return ContextHelper.DataContext.Attributes.ToList();
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
                // Failure gives null, not an empty list, so callers must treat null as an error
                // and an empty list as a table with no rows.
                return (null);
            }
            finally
            {
                Log.Exit("             GetAttributes()");
            }
        }



        /// <summary>
        /// Inserts the product, or updates the existing product with the same id.
        /// </summary>
        /// <param name="productData"></param>
        public bool UpdateProduct(Product productData)
        {
            Log.Enter("                UpdateProduct()");
            try
            {
                // SingleOrDefault gives null when no row has this ProductID and throws when more
                // than one does; that throw lands in the catch below and the method returns false.
                Product exsistingProduct =
                    ContextHelper.DataContext.Products.SingleOrDefault(p => p.ProductID == productData.ProductID);

                string actionType;
                if (exsistingProduct == null)
                {
                    // The caller's object itself is queued, so after SubmitChanges it is the
                    // tracked row for this product.
                    ContextHelper.DataContext.Products.InsertOnSubmit(productData);
                    actionType = "Record inserted into Product Table";
                }
                else
                {
                    // Only these ten columns are copied onto the tracked row; ProductID stays as
                    // matched, and any other column of the stored product keeps its old value.
                    exsistingProduct.IsDeleted = productData.IsDeleted;
                    exsistingProduct.DropShipID = productData.DropShipID;
                    exsistingProduct.IsGroup = productData.IsGroup;
                    exsistingProduct.MaxLifetimeDays = productData.MaxLifetimeDays;
                    exsistingProduct.Moniker = productData.Moniker;
                    exsistingProduct.Price = productData.Price;
                    exsistingProduct.ProductCategoryID = productData.ProductCategoryID;
                    exsistingProduct.ProductDescription = productData.ProductDescription;
                    exsistingProduct.ProductName = productData.ProductName;
                    exsistingProduct.Sku = productData.Sku;
                    actionType = "[1] record updated in Product Table";
                }
                // One SubmitChanges covers either branch, so the insert or the field changes are
                // written together or not at all.
                ContextHelper.SubmitChanges();

                // Logged only after SubmitChanges succeeds, so the message never reports a change
                // that failed to save.
                Log.Info("                 " + actionType);
                return (true);
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
                return (false);
            }
            finally
            {
                Log.Exit("             UpdateProduct()");
            }
        }


        /// <summary>
        /// Inserts the product override, or updates the existing override with the same id.
        /// </summary>
        /// <param name="productOverride"></param>
        /// <returns></returns>
        public bool InsertOrUpdateProductOverride(ProductOverride productOverride)
        {
            Log.Enter("                InsertOrUpdateProductOverride()");
            try
            {
                // Matching is on ProductOverrideID alone; an override with an ID not yet in the
                // table is inserted as given.
                ProductOverride exsistingProductOverride =
                    ContextHelper.DataContext.ProductOverrides.SingleOrDefault(
                        p => p.ProductOverrideID == productOverride.ProductOverrideID);

                string actionType;
                if (exsistingProductOverride == null)
                {
                    ContextHelper.DataContext.ProductOverrides.InsertOnSubmit(productOverride);
                    actionType = "Record inserted into ProductOverride Table";
                }
                else
                {
                    // The override's ProductID is overwritten too, so an update can move an
                    // existing override to another product.
                    exsistingProductOverride.ProductID = productOverride.ProductID;
                    exsistingProductOverride.OverrideMoniker = productOverride.OverrideMoniker;
                    exsistingProductOverride.EffectiveDate = productOverride.EffectiveDate;
                    exsistingProductOverride.TerminationDate = productOverride.TerminationDate;
                    exsistingProductOverride.StartHour = productOverride.StartHour;
                    exsistingProductOverride.EndHour = productOverride.EndHour;
                    exsistingProductOverride.Priority = productOverride.Priority;
                    exsistingProductOverride.ProductName = productOverride.ProductName;
                    exsistingProductOverride.DropShipID = productOverride.DropShipID;
                    exsistingProductOverride.Price = productOverride.Price;
                    exsistingProductOverride.ProductDescription = productOverride.ProductDescription;

                    actionType = "[1] record updated in ProductOverride Table";
                }
                ContextHelper.SubmitChanges();

                Log.Info("                 " + actionType);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
                return (false);
            }
            finally
            {
                Log.Exit("             InsertOrUpdateProductOverride()");
            }
        }


        /// <summary>
        /// Inserts the user, or updates the existing user with the same machine id.
        /// </summary>
        /// <param name="user"></param>
        public bool InsertOrUpdateUser(User user)
        {
            Log.Enter("                InsertOrUpdateUser()");
            try
            {
                // Users are matched by UserMachineID rather than by a row key, so two users
                // sharing one UserMachineID make SingleOrDefault throw and the method return
                // false.
                User exsistingUser =
                    ContextHelper.DataContext.Users.SingleOrDefault(p => p.UserMachineID == user.UserMachineID);

                string actionType;
                if (exsistingUser == null)
                {
                    ContextHelper.DataContext.Users.InsertOnSubmit(user);
                    actionType = "Record inserted into User Table";
                }
                else
                {
                    // IsActive, PinCode, UserMachineID and UserName are the only fields taken from
                    // the incoming user; since the row was found by UserMachineID, assigning it
                    // keeps the same value.
                    exsistingUser.IsActive = user.IsActive;
                    exsistingUser.PinCode = user.PinCode;
                    exsistingUser.UserMachineID = user.UserMachineID;
                    exsistingUser.UserName = user.UserName;
                    actionType = "[1] record updated in User Table";
                }
                ContextHelper.SubmitChanges();

                Log.Info("                 " + actionType);

                return (true);
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
                return (false);
            }
            finally
            {
                Log.Exit("             InsertOrUpdateUser()");
            }
        }


        /// <summary>
        /// Does the actual "Update" of the Machine Menu Attributes.  THIS IS KNOWN AS THE "NUKE AND PAVE" METHOD.
        /// </summary>
        /// <param name="listProductAttributes"></param>
        public bool UpdateProductAttributes(List<ProductAttribute> listProductAttributes, Int32 productId)
        {
            // Replaces every attribute link of one product with the given list; an empty list
            // leaves the product with no attributes and still returns true.
            Log.Enter("                UpdateProductAttributes()");
            try
            {
                // The delete runs through a context method and is not queued, so it is applied
                // before any insert is submitted. Both run in one transaction: if the insert fails,
                // the delete is rolled back and the product keeps its attributes.
                using (var scope = new TransactionScope())
                {
                    // The count returned is the number of rows that matched productId just before
                    // the delete, e.g. 4 old links gives "[4] Record(s) deleted".
                    int deleted = DeleteProductAttributes(productId);
                    Log.Info("                 [" + deleted + "] Record(s) deleted from Product Attribute Table");

                    // This only queues the new rows; they reach the database at the SubmitChanges
                    // on the next line, inside the scope.
                    InsertProductAttributes(listProductAttributes);
                    ContextHelper.SubmitChanges();
                    // Without Complete the scope rolls back on dispose, so the delete above would
                    // be undone together with a failed insert.
                    scope.Complete();
                }
                // Runs only after the scope has been disposed without an exception, and logs the
                // size of the list passed in, not a count read back from the database.
                Log.Info("                 [" + listProductAttributes.Count + "] Record(s) inserted into Product Attribute Table");
                return (true);
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
                return (false);
            }
            finally
            {
                Log.Exit("             UpdateProductAttributes()");
            }
        }

        /// <summary>
        /// Replaces every attribute link of one product override with the given list, following the
        /// same delete, insert, submit order as UpdateProductAttributes.
        /// </summary>
        public bool UpdateProductOverrideAttributes(List<ProductOverrideAttribute> listProductOverrideAttributes, Int32 productOverrideId)
        {
            Log.Enter("                UpdateProductOverrideAttributes()");
            try
            {
                // Delete first, then insert, in one transaction: if SubmitChanges fails, the
                // delete is rolled back and the old links stay.
                using (var scope = new TransactionScope())
                {
                    int deleted = DeleteProductOverrideAttributes(productOverrideId);
                    Log.Info("                 [" + deleted + "] Record(s) deleted from Product Override Attribute Table");

                    InsertProductOverrideAttributes(listProductOverrideAttributes);
                    ContextHelper.SubmitChanges();
                    scope.Complete();
                }
                // Reached only when the transaction scope has completed and been disposed without
                // error.
                Log.Info("                 [" + listProductOverrideAttributes.Count + "] Record(s) inserted into Product Override Attribute Table");
                return (true);
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
                return (false);
            }
            finally
            {
                Log.Exit("             UpdateProductOverrideAttributes()");
            }
        }


        /// <summary>
        /// Updates the product groups.
        /// </summary>
        /// <param name="listGroupProducts">The list group products.</param>
        /// <param name="groupId">The group id.</param>
        public bool UpdateGroupProducts(List<ProductGroup> listGroupProducts, Int32 groupId)
        {
            // Replaces all member rows of one product group with the given list; the groupId is
            // used only to choose which rows to delete, and the new rows carry whatever GroupID
            // the caller set.
            Log.Enter("                UpdateGroupProducts()");
            try
            {
                // The old group rows are removed before the new ones are queued, in one
                // transaction: a failed insert rolls the delete back, and the method returns false.
                using (var scope = new TransactionScope())
                {
                    int deleted = DeleteGroupProducts(groupId);
                    Log.Info("                 [" + deleted + "] Record(s) deleted from Product Group Table");

                    InsertGroupProducts(listGroupProducts);
                    ContextHelper.SubmitChanges();
                    scope.Complete();
                }
                Log.Info("                 [" + listGroupProducts.Count + "] Record(s) inserted into Product Group Table");
                return (true);
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
                return (false);
            }
            finally
            {
                Log.Exit("             UpdateGroupProducts()");
            }
        }

        /// <summary>
        /// Update the product price when a product in DB termed as NON-Override
        /// </summary>
        /// <param name="productId">ProductId</param>
        /// <param name="price">Price</param>
        public bool UpdateProductPrice(int productId, Decimal price)
        {
            // Changes only the Price column of an existing product; it never inserts.
            Log.Enter("                UpdateProductPrice()");
            try
            {
                // query for product
                Product productItem =
                    ContextHelper.DataContext.Products.SingleOrDefault(p => p.ProductID == productId);
                // A missing product is turned into an exception so that the catch below logs it
                // and the method returns false, the same as a database error.
                if (productItem == null)
                    throw new Exception("Product [" + productId + "] not found.");
                
                productItem.Price = price;
                ContextHelper.SubmitChanges();
                Log.Info("                 [1] record updated in Product Table");
                return (true);
            }
            catch (Exception ex)
            {
                Log.Error("                    Caught Exception.");
                Log.Error("                    Message [" + ex.Message + "]", ex);
                Log.Error("                    InnerException [" + ex.InnerException + "]");
                return (false);
            }
            finally
            {
                Log.Exit("             UpdateProductPrice()");
            }
        }


        /// <summary>
        /// Inserts the product attributes.
        /// </summary>
        /// <param name="listProductAttributes">The list product attributes.</param>
        private static void InsertProductAttributes(IEnumerable<ProductAttribute> listProductAttributes)
        {
            // Queues every row of the list in one call; nothing is written until the caller
            // submits.
            ContextHelper.DataContext.ProductAttributes.InsertAllOnSubmit(listProductAttributes);
        }


        private static void InsertProductOverrideAttributes(IEnumerable<ProductOverrideAttribute> listProductOverrideAttributes)
        {
            ContextHelper.DataContext.ProductOverrideAttributes.InsertAllOnSubmit(listProductOverrideAttributes);
        }


        /// <summary>
        /// Deletes the product attributes.
        /// </summary>
        /// <param name="productId">The product id.</param>
        private static Int32 DeleteProductAttributes(Int32 productId)
        {
            // Counting has to happen before the delete, since the rows are gone afterwards; the
            // value is only used in the caller's log line.
            var count = ContextHelper.DataContext.ProductAttributes.Count(p => p.ProductID == productId);

            // The delete is a context method rather than DeleteAllOnSubmit, so it does not wait
            // for SubmitChanges; ContextHelper.ReInitializeDataModel is then called before the
            // count is returned.
            ContextHelper.DataContext.DeleteProductAttributes(productId);
            ContextHelper.ReInitializeDataModel();

            return (count);
        }


        private static Int32 DeleteProductOverrideAttributes(Int32 productOverrideId)
        {
            // Same pattern as DeleteProductAttributes, keyed on ProductOverrideID: count the
            // matching rows, delete through the context, then call
            // ContextHelper.ReInitializeDataModel.
            var count = ContextHelper.DataContext.ProductOverrideAttributes.Count(p => p.ProductOverrideID == productOverrideId);

            ContextHelper.DataContext.DeleteProductOverrideAttributes(productOverrideId);
            ContextHelper.ReInitializeDataModel();

            return (count);
        }


        /// <summary>
        /// Inserts the group products.
        /// </summary>
        /// <param name="listGroupProducts">The list group products.</param>
        private static void InsertGroupProducts(IEnumerable<ProductGroup> listGroupProducts)
        {
            // Queues the group rows; the caller's SubmitChanges inside its transaction scope
            // writes them.
            ContextHelper.DataContext.ProductGroups.InsertAllOnSubmit(listGroupProducts);
        }


        /// <summary>
        /// Deletes the group products.
        /// </summary>
        /// <param name="groupID">The group ID.</param>
        private Int32 DeleteGroupProducts(Int32 groupID)
        {
            // Counts this group's rows before the context delete below removes them.
            var count = ContextHelper.DataContext.ProductGroups.Count(p => p.GroupID == groupID);

            ContextHelper.DataContext.DeleteGroupProducts(groupID);
            ContextHelper.ReInitializeDataModel();

            return (count);
        }


        /// <summary>
        /// Insert a new attribute.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        private void InsertAttribute(Attribute attribute)
        {
            // Only queues the new attribute; the caller must call SubmitChanges.
            ContextHelper.DataContext.Attributes.InsertOnSubmit(attribute);
        }


        /// <summary>
        /// Delete an existing attribute.
        /// </summary>
        /// <param name="attributeID">The attribute ID.</param>
        private void DeleteAttribute(Int32 attributeID)
        {
            // Deletes through the context method DeleteAttributes and then calls
            // ContextHelper.ReInitializeDataModel; no SubmitChanges is made here.
            ContextHelper.DataContext.DeleteAttributes(attributeID);
            ContextHelper.ReInitializeDataModel();
        }


        /// <summary>
        /// Updates the attribute.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="attributeID"></param>
        public bool UpdateAttribute(Attribute attribute, Int32 attributeID)
        {
            // Makes the attribute with attributeID carry the given name, inserting it if no row
            // has that ID, and keeps names unique by first removing another attribute that already
            // uses the name.
            Log.Enter("                UpdateAttributes()");
            try
            {
                // if there is an attribute that already exists with the requested name but DIFFERENT(!!!) id ... will need to blow those away
                var conflict = ContextHelper.DataContext.Attributes.FirstOrDefault(a => a.AttributeName == attribute.AttributeName && a.AttributeID != attributeID);
                // Example: attributeID 7 is asked to be named "Size" while attribute 3 is already
                // named "Size"; attribute 3 and all its ProductAttribute rows are deleted, then 7
                // is inserted or renamed. Since FirstOrDefault is used, only one conflicting
                // attribute is removed per call.
                if (conflict != null)
                {
                    // Dependent ProductAttribute rows are queued for deletion before the attribute
                    // they point to, so both go in the same submit.
                    ContextHelper.DataContext.ProductAttributes.DeleteAllOnSubmit(ContextHelper.DataContext.ProductAttributes.Where(pa => pa.AttributeID == conflict.AttributeID));
                    ContextHelper.DataContext.Attributes.DeleteOnSubmit(conflict);
                    // This submit is separate and not in a transaction, so the conflicting
                    // attribute stays deleted even if the insert or update below then fails.
                    ContextHelper.SubmitChanges();
                    Log.Info("                 [ 1 ] Conflicting named attribute (and all dependent records) deleted");
                }
                
                // insert the attribute if new - or update the existing attribute name if a match is found
                Attribute theAttribute = ContextHelper.DataContext.Attributes.FirstOrDefault(a => a.AttributeID == attributeID);
                // attributeID is only used for this lookup; when no row matches, the caller's
                // attribute object is inserted with whatever AttributeID it already holds.
                if (theAttribute == null)
                {
                    InsertAttribute(attribute);
                    ContextHelper.SubmitChanges();
                    Log.Info("                 [ 1 ] Record(s) inserted into Attribute Table");
                    return (true);
                }
                // For an existing attribute only the name is changed; no other field of the passed
                // attribute is copied.
                theAttribute.AttributeName = attribute.AttributeName;
                ContextHelper.SubmitChanges();
                Log.Info("                 [ 1 ] Record(s) updated in Attribute Table");
                return (true);
            }
            catch (Exception ex)
            {
                // Unlike the other methods, the exception is logged in a single call and its inner
                // exception is not written out separately.
                Log.Error("                    Caught Exception.", ex);
                return (false);
            }
            finally
            {
                Log.Exit("             UpdateAttributes()");
            }
        }

        #endregion
    }
}
