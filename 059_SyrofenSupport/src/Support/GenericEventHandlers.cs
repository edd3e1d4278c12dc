namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Event handler that returns an un-specified object.
   /// </summary>
   public delegate TReturnType GenericGetOneObjectEventHandler<TReturnType>();

   /// <summary>
   /// Event handler that returns an un-specified object, and takes one un-specified parameter.
   /// </summary>
   public delegate TReturnType GenericGetOneObjectWithOneParameterEventHandler<TParam,TReturnType>(TParam param);

   /// <summary>
   /// Event handler that returns an un-specified object, and takes two un-specified parameters.
   /// </summary>
   public delegate TReturnType GenericGetOneObjectWithTwoParametersEventHandler<TParam1,TParam2,TReturnType>(TParam1 param1,TParam2 param2);

   /// <summary>
   /// Event handler that takes one un-specified parameter.
   /// </summary>
   public delegate void GenericOneParameterEventHandler<TParam>(TParam param);
   
   /// <summary>
   /// Event handler that takes two un-specified parameters.
   /// </summary>
   public delegate void GenericTwoParameterEventHandler<TParam1,TParam2>(TParam1 param1,TParam2 param2);
   }
