namespace Incise.FrameworkConfiguration
{
   /// <summary>
   /// 
   /// Please do not change the number values of these enums.
   /// </summary>
   public enum Thickness
   {
      /// <summary>
      /// Values are fixed by the note above; GetHashCode in ThicknessDescriptor also returns them
      /// directly.
      /// </summary>
      Thin = 0,
      VeryLight = Thin,
      mm5 = Thin,
      Medium = 1,
      Thick = 2
   }
}
