// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Behaviour.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;
		internal bool m_bOnEnabled;	// OnEnable has run and OnDisable not yet

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
				if (!value) Engine.Disable(this);
				else if (m_bAwoken) Engine.Activate(this);
			}
		}
	}
}
