/*
 * Adds convenience overloads to the partial Statement class. Each one narrows its arguments and
 * forwards to a more specific Statement overload.
 */
namespace Bentley.EngineeringContent.Storage.Oracle
    {
    internal unsafe partial class Statement
        {
        public void BindStream
            (
            uint paramIndex
            , int type
            , void* streamHandle
            )
            {
            // This supplies 0u as the third argument of the four-argument overload.
            this.BindStream(paramIndex, type, 0u, streamHandle);
            }

        public void SetValue
            (
            uint paramIndex
            , object val
            )
            {
            // The value is dispatched on its runtime type: byte arrays and strings go to their
            // typed overloads. A null value, or any other type, is ignored without binding
            // anything or raising an error.
            if (null != val)
                {
                byte[] bytes = val as byte[];
                if (null != bytes)
                    {
                    this.SetValue(paramIndex, bytes);
                    }
                else
                    {
                    string text = val as string;
                    if (null != text)
                        {
                        this.SetValue(paramIndex, text);
                        }
                    }
                }
            }
        }
    }
