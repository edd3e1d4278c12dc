using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.IO;
using AForge.Video.FFMPEG;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Backs the Playback form.  No framework specific functionality is present.
    /// </summary>
    public class PlaybackFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Returns the current number of frames in the video.
        /// </summary>
        public Int32 FrameCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns or sets a boolean that determines whether the video plays by repeating itself ad infinitum.
        /// </summary>
        public Boolean Loop
        {
            set;
            get;
        }

        /// <summary>
        /// Creates the model with the provided arguments.
        /// </summary>
        /// <param name="amodel">The current IApplicationModel.</param>
        /// <param name="currentVideoGuid">A Guid representing the current video, if it is dirty.</param>
        public PlaybackFormModel(IApplicationModel amodel, Guid? currentVideoGuid)
            : base("PlaybackFormModel", amodel)
        {
            m_appModel = amodel;
            m_currentVideoGuid = currentVideoGuid;
        }

        /// <summary>
        /// Determines whether the current video has been saved or not.
        /// </summary>
        /// <returns>A Boolean representing whether the video has been saved.</returns>
        public Boolean IsVideoDirty()
        {
            // A pending Guid means the recording still sits as a temporary file and has not been
            // saved.
            return m_currentVideoGuid.HasValue;
        }

        /// <summary>
        /// Constructs a file name using the project and the active scenario.
        /// </summary>
        /// <returns>A string representing the new file name.</returns>
        public String GenerateFileName()
        {
            // Without an application model there is no project to name after, so a fixed name is
            // returned.
            if (m_appModel == null)
            {
                return "animationRecording";
            }

            IDomainProject domainProject = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
            String projectName = domainProject.Label;
            // Only the last extension is stripped. A label with no dot is used unchanged.
            Int32 removeExt = projectName.LastIndexOf('.');
            if (removeExt != -1)
            {
                projectName = projectName.Substring(0, removeExt);
            }
            
            Int32 activeScenarioID = domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
            Domain.IModelingElement modelingElement = domainProject.DomainDataSet.ScenarioManager.Element(activeScenarioID);
            String scenarioName = modelingElement.Label;
            
            StringBuilder builder = new StringBuilder();
            builder.Append(projectName);
            builder.Append('-');
            builder.Append(scenarioName);
            // The result has the form project-scenario, for example "Plant-Base" for "Plant.wtg"
            // and scenario "Base". No extension is appended.
            return builder.ToString();
        }

        /// <summary>
        /// Moves the temporary video to the given file name, replacing any existing file.
        /// </summary>
        /// <param name="fileName">A string representing the file name.</param>
        public void SaveTemporaryVideo(String fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                // The temporary file is always <temp>/<guid>.avi. After the move, the saved path
                // becomes the current video.
                File.Move(Path.Combine(Path.GetTempPath(), m_currentVideoGuid.ToString() + ".avi"), fileName);
                m_currentVideo = fileName;
            }
            catch (Exception e)
            {
                // Rethrowing with throw e resets the exception's stack trace to this method.
                throw e;
            }
        }

        /// <summary>
        /// Copies the existing video.
        /// </summary>
        /// <param name="fileName">A string representing the file name.</param>
        public void SaveExistingVideo(String fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                // Copies from the current video path, so LoadAvi or an earlier save must have set
                // it first.
                File.Copy(m_currentVideo, fileName);
                m_currentVideo = fileName;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sets dirty to false.
        /// </summary>
        public void SetDirtyFalse()
        {
            m_currentVideoGuid = null;
        }

        /// <summary>
        /// Deletes the temporary file.
        /// </summary>
        public void DeleteTemporaryVideo()
        {
            try
            {
                // Failures are swallowed. With no Guid, the name resolves to ".avi" in the temp
                // folder.
                File.Delete(Path.Combine(Path.GetTempPath(), m_currentVideoGuid.ToString() + ".avi"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closes the reader before the form is closed.
        /// </summary>
        public void HandleClosing()
        {
            if (m_reader != null)
            {
                m_reader.Close();
            }
        }

        /// <summary>
        /// Initializes the video that was just created.
        /// </summary>
        /// <returns>A Boolean that is false if the video cannot be initialized, and true otherwise.</returns>
        public Boolean InitializeVideo()
        {
            if (m_currentVideoGuid == null)
            {
                return false;
            }
            try
            {
                LoadAvi(Path.Combine(Path.GetTempPath(), m_currentVideoGuid.ToString() + ".avi"));
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Loads the video with the provided filename into memory.
        /// </summary>
        /// <param name="fileName">A string representing the path to the video.</param>
        public void LoadAvi(String fileName)
        {
            // Every frame is decoded into memory and the reader is closed at once, so playback
            // never touches the file again.
            m_reader = new VideoFileReader();
            m_reader.Open(fileName);
            m_bitmaps = new List<Bitmap>();
            for (int i = 0; i < m_reader.FrameCount; ++i)
            {
                m_bitmaps.Add(m_reader.ReadVideoFrame());
            }
            FrameCount = m_bitmaps.Count;
            m_reader.Close();
            m_currentVideo = fileName;
        }

        /// <summary>
        /// Gets the first frame of the currently loaded video.
        /// </summary>
        /// <returns>A Bitmap of the first frame of the video.</returns>
        public Bitmap GetFirstFrame()
        {
            return GetFrame(0);
        }

        /// <summary>
        /// Gets the specified frame from the currently loaded video.
        /// </summary>
        /// <param name="frameNumber">A zero-based index representing the frame to return.</param>
        /// <returns>A Bitmap of the specified frame of the video, or null if the video is not initialized.</returns>
        public Bitmap GetFrame(Int32 frameNumber)
        {
            if (m_bitmaps == null)
            {
                return null;
            }

            // An index past the end returns null. A negative index is not checked.
            if (m_bitmaps.Count <= frameNumber)
            {
                return null;
            }
            return m_bitmaps[frameNumber];
        }

        private List<Bitmap> m_bitmaps;
        private VideoFileReader m_reader;
        private Guid? m_currentVideoGuid;
        private IApplicationModel m_appModel;
        private String m_currentVideo;
    }
}
