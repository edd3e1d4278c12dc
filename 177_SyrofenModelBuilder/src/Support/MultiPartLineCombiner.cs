/*
 * Merges line parts into as few lines as possible by joining parts whose end vertices match. Each
 * AddLine call tests the new part against the held lines. On a match it removes that line, joins
 * the two and re-adds the result recursively, so one join can chain into more. After all parts are
 * added, GetCombinedLine returns one line and reports whether parts stayed apart.
 * IsDirectionQuestionable tells whether any held part had to be reversed.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.ModelBuilder.Support 
{
	/// <summary>
	/// This filter essentially combines multi-part line segments that are not MultiSegment
	/// lines in the geodatabase, but rather just a LSoL MultiPart.
	/// </summary>
	public class MultiPartLineCombiner 
	{
		private const int DEFAULT_INITIAL_SIZE = 10;

		public MultiPartLineCombiner() 
		{
			m_Lines = new List<ModelBuilderCoordinatesList>(DEFAULT_INITIAL_SIZE);
		}

		public MultiPartLineCombiner(int numParts) 
		{
			m_Lines = new List<ModelBuilderCoordinatesList>(numParts);
		}

		public void AddLine(ModelBuilderCoordinatesList newLine) 
		{
			// Ignore empty lines.
			if (newLine.Count <= 0) 
			{
				return;
			}

			bool bAdded = false;
			for (int i = 0; i < m_Lines.Count; i++) 
			{
				if (m_Lines[i] != null) 
				{
					// Let's see if we can combine these lines.
					ModelBuilderCoordinatesList lineFrom = m_Lines[i];
					ModelBuilderCoordinatesList lineTo = null;

					// The new part ends where the held line starts, so the new part goes first.
					// For example, held C,D and new A,B,C gives A,B,C,D.
					if (lineFrom[0] == newLine[newLine.Count-1]) 
					{
						lineTo = Combine(lineFrom, newLine);
					} 
					
					else if (newLine[0] == lineFrom[lineFrom.Count - 1]) 
					{
						lineTo = Combine(newLine, lineFrom);
					}

					else if (newLine[0] == lineFrom[0])
					{
						// Both start at the same vertex. The held line is reversed in place so it
						// ends there and is then put after the new part's reversed start. The flag
						// records that one part's direction was flipped.
						lineFrom.Reverse();
						lineTo = Combine(newLine, lineFrom);
						m_LineDirectionQuestionable = true;
					}

					else if (newLine[newLine.Count - 1] == lineFrom[lineFrom.Count - 1])
					{
						// Both end at the same vertex. The held line is reversed so it starts
						// there and follows the new part.
						lineFrom.Reverse();
						lineTo = Combine(lineFrom, newLine);
						m_LineDirectionQuestionable = true;
					}

					if (lineTo != null) 
					{
						// The joined line goes back through AddLine so it can meet other held
						// lines. The break is needed because m_Lines has just changed.
						m_Lines.RemoveAt(i);
						AddLine(lineTo);
						bAdded = true;
						break;
					}
				}
			}
			
			if (!bAdded) 
			{
				// No end matched, so the part is kept as a line of its own.
				m_Lines.Add(newLine);
			}
		}

		public bool GetCombinedLine(out ModelBuilderCoordinatesList lineVertices)
		{
			// Returns true when more than one line remains. lineVertices gets the first line, or
			// null if no non-empty part was added.
			bool bMultipleLines = false;
			lineVertices = null;

			for(int i = 0; i < m_Lines.Count; i++) 
			{
				if (m_Lines[i] != null) 
				{
					if (lineVertices == null) 
					{
						lineVertices = m_Lines[i];
					} 
					else 
					{
						bMultipleLines = true;
						break;
					}
				}
			}

			return bMultipleLines;
		}

		public bool IsDirectionQuestionable
		{
			get
			{
				return m_LineDirectionQuestionable;
			}
		}

		private static ModelBuilderCoordinatesList Combine(ModelBuilderCoordinatesList from, ModelBuilderCoordinatesList to) 
		{
			return ModelBuilderCoordinatesList.Combine(from,to);
		}

		private static GeometryPoint[] Reverse(GeometryPoint[] line)
		{
			System.Array.Reverse(line);
			return line;
		}

		private List<ModelBuilderCoordinatesList> m_Lines;
		private bool m_LineDirectionQuestionable;
	}
}
