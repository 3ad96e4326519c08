/*
 * Builds one record per product component, holding the component's type, the entitlement product
 * found for it, its display state and whether it starts selected. The constructor resolves the
 * product and state, and then uses the state to decide selection, so it sets State before reading
 * IsAvailable. The properties are read-only views over State, Type and Product. IsLicensed,
 * IsPerpetual and UseFullDefs also ask the product, so the answer can differ from what State alone
 * suggests.
 */
using System.Runtime.CompilerServices;
using talnenia.Common;
using talnenia.EntitlementDefinitions.Entitlements;

namespace talnenia.Controller
{
    public class Component
    {
        public ApplicationConstants.ComponentType Type;
        public ComponentState State;
        public bool Selected;
        public Product Product;

        // ComponentState doesn't fully mirror all component features, just partially.
        // For instance: if we don't have a license for one of the components, it is shown as "Trial"
        // in the Product Switcher, but it doesn't mean we have a trial version installed or active.
        // So relying entirely on ComponentState is inconsistent since usually it just what we want to see in the GUI.

        public bool IsLicensed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Both parts must hold: a component shown as Trial whose product is neither an
                // active paid nor an active trial version gives false. When no product was found,
                // State is Hidden, so the first test fails and Product is never read.
                return
                    State.In(new[] {ComponentState.Full, ComponentState.Trial}) &&
                    (
                        Product.IsActivePaidVersion
                        ||
                        Product.IsActiveTrialVersion
                    );
            }
        }

        public bool IsTrial
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return State == ComponentState.Trial; }
        }

        public bool IsFree
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return State == ComponentState.Free; }
        }

        public bool IsPerpetual
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Product.IsPerpetualKey; }
        }

        public bool IsAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return State.In(new[] {ComponentState.Full, ComponentState.Trial, ComponentState.Free}); }
        }

        public bool IsVisible
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return State != ComponentState.Hidden; }
        }

        /// <summary>
        /// True for every state except NotActivated. A NotActivated component still counts as
        /// active when it is the component type its own product is built around.
        /// </summary>
        public bool IsActive
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return State != ComponentState.NotActivated || Type == Product.ComponentType; }
        }

        public bool UseFullDefs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Product.GetFeatureValue<bool>(EntitlementFeatureType.UseFullDefs); }
        }

        public bool IsSM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Type == ApplicationConstants.ComponentType.SystemMechanic; }
        }

        public bool IsPG
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Type == ApplicationConstants.ComponentType.PrivacyGuardian; }
        }

        public bool IsMK
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Type == ApplicationConstants.ComponentType.MalwareKiller; }
        }

        public bool IsBP
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Type == ApplicationConstants.ComponentType.ByePass; }
        }

        public bool IsSS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Type == ApplicationConstants.ComponentType.SystemShield; }
        }

        public bool IsSR
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Type == ApplicationConstants.ComponentType.SearchAndRecover; }
        }

        public bool IsDS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Type == ApplicationConstants.ComponentType.DriveScrubber; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Component(ApplicationConstants.ComponentType type, string cmSwtitch, string param)
        {
            Type = type;
            // Returns the product whose entitlements cover this component type, or null when there
            // is none.
            Product = EntitlementController.Products.GetProductForComponent(type);
            // A null product gives the Hidden state, which makes IsAvailable, IsVisible and
            // IsLicensed false.
            State = Product?.GetFeatureValue<ComponentState>(type) ?? ComponentState.Hidden;
            // Uses ordinal string equality, so the match is case-sensitive. A switch that matches
            // an unavailable (Hidden or NotActivated) component leaves it unselected.
            Selected = param == cmSwtitch && IsAvailable;
        }
    }
}
