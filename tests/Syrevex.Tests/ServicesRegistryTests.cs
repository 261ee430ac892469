/*
 * Declares two services through attributes and checks how ServicesRegistry resolves them after
 * ComponentManager.Initialize scans this assembly. GreetingService is the default for its
 * interface and has a static initializer that is counted. NamedService is not a default, so it can
 * be reached only by name.
 */
using Syrevex.Shared.Core.ComponentServices;
using Xunit;

namespace Syrevex.Tests
{
    public interface IGreetingService { }

    public interface INamedService { }

    public interface IUnregisteredService { }

    [ServiceClass(typeof(IGreetingService), isDefault: true)]
    internal class GreetingService : IGreetingService
    {
        /// <summary>
        /// The counter is static and shared by all tests. InitializersRunOnce expects 1 even though
        /// every test constructor calls Initialize.
        /// </summary>
        public static int InitializerRuns;

        [ComponentInitializer]
        public static void ComponentInitializer()
        {
            InitializerRuns++;
        }
    }

    [ServiceClass(typeof(INamedService), isDefault: false)]
    internal class NamedService : INamedService { }

    public class ServicesRegistryTests
    {
        public ServicesRegistryTests()
        {
            // This runs before every test, so Initialize is called again and again on the single
            // ComponentManager instance.
            ComponentManager.GetInstance().Initialize(typeof(ServicesRegistryTests).Assembly);
        }

        [Fact]
        public void DefaultLookupGivesTheDefaultClass()
        {
            Assert.IsType<GreetingService>(ComponentManagerAccess.ComponentManager.ServicesRegistry.GetServiceFor(typeof(IGreetingService)));
        }

        [Fact]
        public void NamedLookupGivesOneInstancePerName()
        {
            ServicesRegistry registry = ComponentManager.GetInstance().ServicesRegistry;
            object first = registry.GetServiceFor(typeof(INamedService), "First");

            Assert.IsType<NamedService>(first);
            Assert.Same(first, registry.GetServiceFor(typeof(INamedService), "First"));
            Assert.NotSame(first, registry.GetServiceFor(typeof(INamedService), "Second"));
            // Asked without a name, the non-default service gives null.
            Assert.Null(registry.GetServiceFor(typeof(INamedService)));
        }

        [Fact]
        public void UnregisteredTypeGivesNull()
        {
            Assert.Null(ComponentManager.GetInstance().ServicesRegistry.GetServiceFor(typeof(IUnregisteredService)));
        }

        [Fact]
        public void InitializersRunOnce()
        {
            // This Initialize comes on top of the constructor's call and must not run the
            // initializer a second time.
            ComponentManager.GetInstance().Initialize(typeof(ServicesRegistryTests).Assembly);

            Assert.Equal(1, GreetingService.InitializerRuns);
        }
    }
}
