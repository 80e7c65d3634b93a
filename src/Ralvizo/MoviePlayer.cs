using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// ホーム画面の動画を再生リストの順に流す.
    /// The CRI Mana movie decoder is not part of this tree: the player keeps the play list and the
    /// volume, logs what it would play, and reports the start of the first movie and the end of the
    /// current one when the view is disabled.
    /// </summary>
    public class MoviePlayer : MonoBehaviour
    {
        public class MovieInfo
        {
            public string CpkName { get; private set; }
            public string MoviePath { get; private set; }
            public bool Loop { get; private set; }

            public event Action OnPlayStart;
            public event Action OnPlayEnd;

            public MovieInfo(string cpkName, string moviePath, bool loop)
            {
                CpkName = cpkName;
                MoviePath = moviePath;
                Loop = loop;
            }

            public void NotifyPlayStart()
            {
                if (OnPlayStart != null) OnPlayStart();
            }

            public void NotifyPlayEnd()
            {
                if (OnPlayEnd != null) OnPlayEnd();
            }
        }

        /// <summary>
        /// 再生中の動画の音量 (0 から 1).
        /// </summary>
        public class MovieState
        {
            public float volume = 1f;
        }

        public MovieState ActivePlayer { get; private set; }

        private readonly List<MovieInfo> playList = new List<MovieInfo>();
        private MovieInfo current;

        void Awake()
        {
            ActivePlayer = new MovieState();
        }

        public void AddPlayList(List<MovieInfo> movies)
        {
            playList.AddRange(movies);
        }

        public void Play()
        {
            if (playList.Count == 0)
            {
                return;
            }
            current = playList[0];
            Debug.LogFormat("MoviePlayer: play {0} ({1}) loop={2}", current.MoviePath, current.CpkName, current.Loop);
            current.NotifyPlayStart();
        }

        void OnDisable()
        {
            if (current == null)
            {
                return;
            }
            var ended = current;
            current = null;
            ended.NotifyPlayEnd();
        }
    }
}
