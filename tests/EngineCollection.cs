using Xunit;

/// <summary>
/// The engine stand-in's state is static, so every test class joins this collection and none run
/// in parallel.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}
