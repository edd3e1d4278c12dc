namespace Syrofen.Support.Support
{
	/// <summary>
	/// Tells the program whether it runs under a test unit, which asserts this permission (Assert)
	/// for the time it drives the program and reverts it afterwards; the program then skips its
	/// prompts. ShouldValidateData asks for detailed data validation during a test run.
	/// </summary>
	public static class TestUnitPermission
	{
		private static int s_assertCount;

		public static bool ShouldValidateData { get; set; }

		public static void Assert()
		{
			s_assertCount++;
		}

		public static void RevertAssert()
		{
			if (s_assertCount > 0)
				s_assertCount--;
		}

		public static bool IsTestUnitRunning()
		{
			return s_assertCount > 0;
		}
	}
}
