/*
 * Writes pipe data to a CSV file in transposed form: one row per pipe field type, with the type
 * name first and then each pipe's value in list order.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.FenleLix.Domain.SWS;

namespace Syrofen.StormSewerProduct.Support.File.FenleLix.Data
{
	public class FenleLixPipeCSVWriter
	{
		public void WritePipeData(IList<FenleLixPipe> pipes, string filePath)
		{
			using (StreamWriter sw = new StreamWriter(filePath))
			{
				// Rows follow the enum's declared order; an empty pipe list still writes each name
				// alone.
				foreach (FenleLixPipeFieldType fieldType in System.Enum.GetValues(typeof(FenleLixPipeFieldType)))
				{
					StringBuilder currentLine = new StringBuilder(fieldType.ToString());

					foreach (var pipe in pipes)
					{
						currentLine.Append(',');
						currentLine.Append(pipe.GetValueForField(fieldType));
					}

					sw.WriteLine(currentLine.ToString());
				}
			}
		}
	}
}
