using System;


namespace Incise.LabClient.Common.Exceptions
{
	/// <summary>
	/// Exception carrying instructions to avoid it happening again.
	/// </summary>
	public class InciseException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InciseException"/> class.
		/// </summary>
		public InciseException()
		{
			
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InciseException"/> class.
		/// </summary>
		/// <param name="instructions">The instructions.</param>
		public InciseException(string instructions) : base(instructions)
		{
			// The same text is used for both Message and Instructions. The parameterless
			// constructor leaves Instructions as "" rather than null.
			Instructions = instructions;
		}

        private string m_instructions = "";

        /// <summary>
        /// Gets or sets instructions to avoid this exception happening again.
        /// </summary>
        /// <value>The instructions.</value>
        public string Instructions
		{
			get
			{
				return m_instructions;
			}
			set
			{
				m_instructions = value;
			}
		}

	}
}
