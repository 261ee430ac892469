namespace Syrevex.Shared.Core.ComponentServices
{
    /// <summary>
    /// Runs the application; the start calls it after the component initializers.
    /// </summary>
    public interface IEntryPointService
    {
        /// <summary>
        /// Returns the application's exit code.
        /// </summary>
        int MainEntryPoint(string[] args);
    }

    /// <summary>
    /// Runs once before the application's message loop starts.
    /// </summary>
    public interface IStartupService
    {
        void Execute();
    }

    /// <summary>
    /// Reports a failure that ends the application.
    /// </summary>
    public interface IErrorService
    {
        void Fail(string message, string detail);
    }
}
