// Stand-in for the Unity engine: plays named clips; a clip plays for its length (scaled by its
// speed) as the host's frames pass, then stops. Moves nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;

        private List<AnimationState> m_States = new List<AnimationState>();

        public AnimationState this[ string strName ]
        {
            get { return m_States.Find( s => s.name == strName ); }
        }

        public bool isPlaying
        {
            get { return m_States.Exists( s => s.enabled ); }
        }

        public void AddClip( AnimationClip newClip, string strName )
        {
            AnimationState state = new AnimationState();
            state.name = strName;
            state.clip = newClip;
            m_States.Add( state );
            if( clip == null )
            {
                clip = newClip;
            }
        }

        public bool Play()
        {
            return clip != null && Play( m_States.Find( s => s.clip == clip ).name );
        }

        // Stops the other clips, as Unity's default play mode does.
        public bool Play( string strName )
        {
            AnimationState state = this[ strName ];
            if( state == null )
            {
                return false;
            }
            foreach( AnimationState other in m_States )
            {
                if( other != state )
                {
                    other.enabled = false;
                    other.time = 0f;
                }
            }
            if( !state.enabled )
            {
                state.time = 0f;
            }
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach( AnimationState state in m_States )
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach( AnimationState state in m_States )
            {
                state.time = 0f;
            }
        }

        public void Rewind( string strName )
        {
            AnimationState state = this[ strName ];
            if( state != null )
            {
                state.time = 0f;
            }
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where it applies the clips' current state once
        /// to the animated objects.
        /// </summary>
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }

        // Called by the host after each frame's updates.
        internal void Advance( float fDeltaTime )
        {
            foreach( AnimationState state in m_States )
            {
                if( state.enabled )
                {
                    // Every clip here stops and rewinds once its length is reached, whatever its
                    // wrap mode; in Unity a looping clip keeps playing.
                    state.time += fDeltaTime * state.speed;
                    if( state.time >= state.length || state.time < 0f )
                    {
                        state.enabled = false;
                        state.time = 0f;
                    }
                }
            }
        }

        internal override void CopyFrom( Component original, Dictionary<Object, Object> map )
        {
            base.CopyFrom( original, map );
            foreach( AnimationState state in ( ( Animation )original ).m_States )
            {
                AddClip( state.clip, state.name );
            }
            clip = ( ( Animation )original ).clip;
        }
    }
}
