/*
 * Exercises how the advisor's files are added to installed products and removed again, using the
 * local machine registry. The test builds an advisor install and two product installs in a
 * temporary folder and registers each under the installed-products key for the process's
 * architecture. copyFiles and then deleteFiles run on each product, and the files and the
 * integrated-products registry entry are checked after each step. It needs write access to
 * HKEY_LOCAL_MACHINE, and the finally deletes every key and folder it made.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Bentley.Connect.IntegrateConnectAdvisor.Tests
{
    public class File_IO_OperationsTests
    {
        /// <summary>
        /// Product code under which the advisor's InstallDir is registered before any copy.
        /// </summary>
        const string AdvisorCode = "{E8F76A19-488E-48F2-AD57-FB37115CC4FB}";

        [Fact]
        public void TwoRegisteredProductsGetTheAdvisorFilesAndLoseThemAgain()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Registry paths for installed and integrated products, as chosen for the process's
            // architecture; both are used for setup and for cleanup.
            string installed = File_IO_Operations.getSubKeyNamesAccToArch(SubKeyEnums.InstalledProduct);
            string integrated = File_IO_Operations.getSubKeyNamesAccToArch(SubKeyEnums.IntegratedProduct);
            // New GUIDs on every run keep these products from clashing with any other entry; the
            // braces give the registry's product-code form.
            string[] codes = { "{" + Guid.NewGuid() + "}", "{" + Guid.NewGuid() + "}" };
            try
            {
                // The install directories are stored ending in a separator, as the product paths
                // below are too.
                string advisor = Path.Combine(root, "advisor") + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(Path.Combine(advisor, "mdlapps"));
                // Each file holds its own relative name as content, so the first check below can
                // tell which source file landed in the product's assemblies folder.
                foreach (string file in new[] { "mdlapps/CONNECTAdvisor.dll", "mdlapps/CONNECTAdvisor.commands.xml", "mdlapps/CONNECTAdvisor.dll.config",
                    "mdlapps/KeyInCommandsToIgnore.txt", "mdlapps/ConnectAdvisorAPI.dll", "mdlapps/CONNECTAdvisor.dgnlib", "Bentley.Connect.Advisor.Api.dll", "FrameworkCOMAPI.dll" })
                    File.WriteAllText(Path.Combine(advisor, file), file);
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(installed + "\\" + AdvisorCode))
                {
                    key.SetValue("DisplayProductName", "CONNECT Advisor");
                    key.SetValue("InstallDir", advisor);
                }
                // The integrated-products key is created empty so that it exists before copyFiles
                // adds product entries below it.
                Registry.LocalMachine.CreateSubKey(integrated).Close();

                var products = new RegistrySearch[2];
                for (int i = 0; i < 2; i++)
                {
                    // The target folders (assemblies, workspace System/GUI and Standards,
                    // config/appl) are created up front for the copy to write into.
                    string program = Path.Combine(root, "product" + i) + Path.DirectorySeparatorChar;
                    Directory.CreateDirectory(Path.Combine(program, "assemblies"));
                    Directory.CreateDirectory(Path.Combine(program, "workspace", "System", "GUI"));
                    Directory.CreateDirectory(Path.Combine(program, "workspace", "Standards"));
                    Directory.CreateDirectory(Path.Combine(program, "config", "appl"));
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(installed + "\\" + codes[i]))
                    {
                        key.SetValue("DisplayProductName", "Made Product " + i);
                        key.SetValue("ProductCode", codes[i]);
                        key.SetValue("ProgramPath", program);
                        key.SetValue("WorkspacePath", Path.Combine(program, "workspace"));
                        // The RegistrySearch is read while the key is still open inside the using
                        // block.
                        products[i] = File_IO_Operations.getRegistrySearchObject(key);
                    }
                }

                foreach (RegistrySearch product in products)
                    File_IO_Operations.copyFiles(product);

                foreach (RegistrySearch product in products)
                {
                    Assert.Equal("mdlapps/CONNECTAdvisor.dll", File.ReadAllText(Path.Combine(product.ProgramPath, "assemblies", "CONNECTAdvisor.dll")));
                    Assert.True(File.Exists(Path.Combine(product.ProgramPath, "assemblies", "FrameworkCOMAPI.dll")));
                    Assert.True(File.Exists(Path.Combine(product.WorkSpacePath, "System", "GUI", "CONNECTAdvisor.dgnlib")));
                    // A configuration file is written into config/appl for each product and must
                    // name the first-design-file variable.
                    Assert.Contains("_USTN_FIRSTDGNFILE", File.ReadAllText(Path.Combine(product.ProgramPath, "config", "appl", "CONNECTAdvisor.cfg")));
                    // Each product gets its own subkey under the integrated key, named by its code
                    // and holding its ProgramPath.
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(integrated + "\\" + product.ProductCode))
                        Assert.Equal(product.ProgramPath, key.GetValue("ProgramPath"));
                }

                // deleteFiles undoes copyFiles for each product: files and the integrated entry
                // are removed.
                foreach (RegistrySearch product in products)
                    File_IO_Operations.deleteFiles(product);

                foreach (RegistrySearch product in products)
                {
                    Assert.False(File.Exists(Path.Combine(product.ProgramPath, "assemblies", "CONNECTAdvisor.dll")));
                    Assert.False(File.Exists(Path.Combine(product.WorkSpacePath, "System", "GUI", "CONNECTAdvisor.dgnlib")));
                    // OpenSubKey gives null once the key is gone.
                    Assert.Null(Registry.LocalMachine.OpenSubKey(integrated + "\\" + product.ProductCode));
                }
            }
            finally
            {
                foreach (string code in codes)
                {
                    // With false, DeleteSubKeyTree does not throw for a missing key, so cleanup
                    // works whichever step failed.
                    Registry.LocalMachine.DeleteSubKeyTree(installed + "\\" + code, false);
                    Registry.LocalMachine.DeleteSubKeyTree(integrated + "\\" + code, false);
                }
                Registry.LocalMachine.DeleteSubKeyTree(installed + "\\" + AdvisorCode, false);
                // The check lets cleanup run even if the failure came before any folder under root
                // was made.
                if (Directory.Exists(root))
                    Directory.Delete(root, true);
            }
        }
    }
}
