namespace Incise.FrameworkConfiguration
{
   /// <summary>
   /// May be Tight, Medium or Loose.
   /// 
   /// Please do not change the number values of these enums.
   /// </summary>
   public enum CementSpace
   {
      /// <summary>
      /// Values are fixed by the note above; renumbering changes what any stored number maps to.
      /// </summary>
      Tight = 0,
      VeryTight = Tight,
      mm4 = Tight,
      Medium = 1,
      Loose = 2
   }
}
