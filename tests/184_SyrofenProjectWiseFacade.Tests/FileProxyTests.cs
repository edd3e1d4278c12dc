/*
 * Check that a plain path yields a LocalFileProxy whose LocalFileName is the file itself, so
 * writes through the proxy reach that file, and that Serialize feeds back through the factory to
 * the same path; the finally block removes the temporary file.
 */
using System;
using System.IO;
using Syrofen.ProjectWiseFacade;
using Xunit;

namespace Syrofen.ProjectWiseFacade.Tests
{
	public class FileProxyTests
	{
		[Fact]
		public void LocalFileIsReadAndWrittenThroughItsProxy()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			File.WriteAllText(path, "first");
			try
			{
				IFileProxy proxy = FileProxyFactory.CreateAndDeserialize(path);
				Assert.IsType<LocalFileProxy>(proxy);
				Assert.Equal("first", File.ReadAllText(proxy.LocalFileName));
				Assert.True(proxy.IsWritable);
				File.WriteAllText(proxy.LocalFileName, "second");

				IFileProxy reread = FileProxyFactory.CreateAndDeserialize(proxy.Serialize());
				Assert.Equal(path, reread.LocalFileName);
				Assert.Equal("second", File.ReadAllText(reread.LocalFileName));
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
