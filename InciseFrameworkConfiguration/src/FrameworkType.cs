namespace Incise.FrameworkConfiguration
{
   /// <summary>
   /// 
   /// Please do not change the number values of these enums.
   /// </summary>
   public enum FrameworkType
   {
      /// <summary>
      /// Values are fixed by the note above; renumbering changes what any stored number maps to.
      /// </summary>
      StandardBridge = 0,
      FullWaxBridge = 1,
      LinkAbutment = 2,
      ImplantBridge = 3
   }
}
