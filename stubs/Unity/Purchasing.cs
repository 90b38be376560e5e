// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers initialisation with the prices in
// StoreHost.Catalog (product id -> localized price) and never takes a payment. No network.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// The host's side: the store's catalog.
    /// </summary>
    public static class StoreHost
    {
        public static Dictionary<string, string> Catalog = new Dictionary<string, string>();

        public static void Reset()
        {
            Catalog = new Dictionary<string, string>();
        }
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
    }

    /// <summary>
    /// Unity IAP's IExtensionProvider offers GetExtension&lt;T&gt;() for store-specific extensions;
    /// this one has no members, so no extension can be fetched.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule module = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return module;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    /// <summary>
    /// Unity IAP's ProductMetadata also carries a localized title, description, decimal price and
    /// ISO currency code; this one holds only the price string.
    /// </summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<Product> products)
        {
            foreach (Product product in products)
            {
                byId[product.definition.id] = product;
            }
        }

        // Null for an id that was not configured.
        public Product WithID(string id)
        {
            Product product;
            return byId.TryGetValue(id, out product) ? product : null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    internal class StoreController : IStoreController
    {
        public ProductCollection products { get; private set; }

        public StoreController(ProductCollection products)
        {
            this.products = products;
        }
    }

    internal class ExtensionProvider : IExtensionProvider
    {
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// The store answers in a later frame, as the real one does: every configured product gets the
        /// catalog's price ("" when the catalog lacks it); with none in the catalog initialisation fails.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Host.Schedule(0f, () =>
            {
                List<Product> products = new List<Product>();
                bool anyAvailable = false;
                foreach (ProductDefinition definition in builder.products)
                {
                    string price;
                    if (StoreHost.Catalog.TryGetValue(definition.id, out price))
                    {
                        anyAvailable = true;
                    }
                    else
                    {
                        price = string.Empty;
                    }
                    products.Add(new Product(definition, new ProductMetadata(price)));
                }

                if (anyAvailable)
                {
                    listener.OnInitialized(new StoreController(new ProductCollection(products)), new ExtensionProvider());
                }
                else
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
            });
        }
    }
}
