// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with the configured products; every purchase answers unpaid unless a test says otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }

        internal static bool answerPaid;
        /// <summary>For tests only: true makes every later purchase answer paid (ProcessPurchase); false (the default) unpaid.</summary>
        public static void TestAnswerPaid(bool paid) { answerPaid = paid; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// Both module arguments are ignored here, whereas Unity IAP uses the modules to pick the
        /// store it talks to.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every product reports USD and a price of zero here. In Unity IAP, the store fills these
        /// in.
        /// </summary>
        public string isoCurrencyCode = "USD";
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase;
        public string receipt;
    }

    public class ProductCollection
    {
        private readonly List<Product> products;
        internal ProductCollection(List<Product> products) { this.products = products; }
        public Product WithID(string id) { return products.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers the listener on a later frame: OnInitialized with the configured products, or
        /// OnInitializeFailed(NoProductsAvailable) when none are configured.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            StoreAnswers.Later(() =>
            {
                if (builder.products.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }

    internal sealed class StandInStore : IStoreController, IExtensionProvider
    {
        private readonly IStoreListener listener;
        public ProductCollection products { get; }

        public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            var list = new List<Product>();
            // Every configured product is offered for sale here. In Unity IAP, the store decides
            // which products are available.
            foreach (var d in definitions) list.Add(new Product { definition = d, availableToPurchase = true });
            products = new ProductCollection(list);
        }

        /// <summary>Answers on a later frame: OnPurchaseFailed (unpaid), or ProcessPurchase with a receipt when a test set TestAnswerPaid(true).</summary>
        public void InitiatePurchase(Product product)
        {
            bool paid = StandardPurchasingModule.answerPaid;
            Debug.Log("IAP InitiatePurchase " + product?.definition?.id + (paid ? " (answered paid by test)" : " (unpaid)"));
            StoreAnswers.Later(() =>
            {
                if (product == null || !product.availableToPurchase) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else if (!paid) listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"" + product.definition.id + "\"}";
                    // The Complete or Pending answer is dropped here. In Unity IAP, a Pending
                    // result keeps the purchase open until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }
    }

    /// <summary>Runs the store's answers on the main thread in a later frame, from a hidden object's Update.</summary>
    internal sealed class StoreAnswers : MonoBehaviour
    {
        private static readonly Queue<Action> pending = new Queue<Action>();
        private static StoreAnswers runner;

        public static void Later(Action answer)
        {
            pending.Enqueue(answer);
            if (runner == null)
            {
                var go = new GameObject("UnityPurchasing");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<StoreAnswers>();
            }
        }

        private void Update()
        {
            for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
        }
    }
}
