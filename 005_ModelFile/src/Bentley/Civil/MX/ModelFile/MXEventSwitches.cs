using System;

namespace Bentley.Civil.MX.ModelFile
{
    #region ModelEvents

    /** Delegate for ModelAdded event
     * @see MXModel::ModelAdded
     * @see File::ModelAdded
     */
    public delegate void ModelAddedEventHandler(System.Object sender, System.EventArgs e);

    /** Delegate for ModelErased event
     * @see File::ModelErased
     */
    public delegate void ModelErasedEventHandler(System.Object sender, System.EventArgs e);

    /** Delegate for ModelRenaming event
     * @see File::ModelRenaming
     */
    public delegate void ModelRenamingEventHandler(System.Object sender, RenameEventArgs e);

    #endregion ModelEvents

    #region StringEvents

    /** Delegate for StringAdded event
     * @see File::StringAdded
     */
    public delegate void StringAddedEventHandler(System.Object sender, System.EventArgs e);

    /** Delegate for StringErased event
     * @see File::StringErased
     */
    public delegate void StringErasedEventHandler(System.Object sender, System.EventArgs e);

    /** Delegate for StringModified event
     * @see File::StringModified
     */
    public delegate void StringModifiedEventHandler(System.Object sender, System.EventArgs e);

    /** Delegate for StringModifying event
     * @see File::StringModifying
     */
    public delegate void StringModifyingEventHandler(System.Object sender, System.EventArgs e);

    /** Delegate for StringRenaming event
     * @see File::StringRenaming
     */
    public delegate void StringRenamingEventHandler(System.Object sender, RenameEventArgs e);

    #endregion StringEvents
}
