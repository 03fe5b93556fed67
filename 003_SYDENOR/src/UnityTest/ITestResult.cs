/*
 * Defines a byte-sized result state with eight values from 0 to 7, and a read-only interface
 * exposing a test's state, message, logs, names, id, duration, stack trace and flags.
 */
namespace UnityTest
{
    public enum TestResultState : byte
    {
        Inconclusive = 0x00,
        NotRunnable = 0x01,
        Skipped = 0x02,
        Ignored = 0x03,
        Success = 0x04,
        Failure = 0x05,
        Error = 0x06,
        Cancelled = 0x07
    }
}

public interface ITestResult
{
    UnityTest.TestResultState ResultState { get; }

    string Message { get; }
	
	string Logs { get; }

    bool Executed { get; }

    string Name { get; }

    string FullName { get; }

    string Id { get; }

    bool IsSuccess { get; }

    double Duration { get; }

    string StackTrace { get; }

	bool IsIgnored { get; }
}
