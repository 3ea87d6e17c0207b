// Stand-in for FFImageLoading (image loading, Android host): the fluent task keeps its settings;
// loading goes through a replaceable hook that by default fetches nothing and gives a blank
// drawable recording the image's path and source.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Widget;
using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Drawables;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        private static readonly ImageService instance = new ImageService();

        private ImageService()
        {
        }

        public static ImageService Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Loads the image a task describes. The host replaces it to fetch URLs with
        /// Config.HttpClient and read compiled resources; the default gives a blank drawable.
        /// </summary>
        public static Func<TaskParameter, Task<SelfDisposingBitmapDrawable>> LoadImage { get; set; }
            = parameters => Task.FromResult(SelfDisposingBitmapDrawable.CreateBlank(parameters.Path, parameters.Source, parameters));

        /// <summary>
        /// Empties the image caches; the host replaces it when it keeps a cache.
        /// </summary>
        public static Func<CacheType, Task> InvalidateCache { get; set; } = cacheType => Task.CompletedTask;

        /// <summary>
        /// Null until Initialize.
        /// </summary>
        public Configuration Config { get; private set; }

        public void Initialize(Configuration configuration)
        {
            Config = configuration;
        }

        public TaskParameter LoadUrl(string url)
        {
            return new TaskParameter(url, ImageSource.Url);
        }

        public TaskParameter LoadCompiledResource(string resourceName)
        {
            return new TaskParameter(resourceName, ImageSource.CompiledResource);
        }

        public Task InvalidateCacheAsync(CacheType cacheType)
        {
            return InvalidateCache(cacheType);
        }
    }

    public static class TaskParameterPlatformExtensions
    {
        /// <summary>
        /// Shows the loading placeholder, then the loaded image; on a failure the error
        /// placeholder is shown and the failure is passed on.
        /// </summary>
        public static async Task IntoAsync(this TaskParameter parameters, ImageView imageView)
        {
            if (!string.IsNullOrEmpty(parameters.LoadingPlaceholderPath))
            {
                imageView.SetImageDrawable(SelfDisposingBitmapDrawable.CreateBlank(
                    parameters.LoadingPlaceholderPath, parameters.LoadingPlaceholderSource, parameters));
            }
            SelfDisposingBitmapDrawable drawable;
            try
            {
                drawable = await ImageService.LoadImage(parameters);
            }
            catch (Exception)
            {
                if (!string.IsNullOrEmpty(parameters.ErrorPlaceholderPath))
                {
                    imageView.SetImageDrawable(SelfDisposingBitmapDrawable.CreateBlank(
                        parameters.ErrorPlaceholderPath, parameters.ErrorPlaceholderSource, parameters));
                }
                throw;
            }
            imageView.SetImageDrawable(drawable);
        }

        public static Task<SelfDisposingBitmapDrawable> AsBitmapDrawableAsync(this TaskParameter parameters)
        {
            return ImageService.LoadImage(parameters);
        }
    }
}

namespace FFImageLoading.Work
{
    public enum ImageSource
    {
        Filepath,
        Url,
        CompiledResource,
        ApplicationBundle,
        EmbeddedResource,
        Stream
    }

    public interface ITransformation
    {
        string Key { get; }
    }

    /// <summary>
    /// What to load and how: source, target size, transformations and placeholders.
    /// </summary>
    public class TaskParameter
    {
        public TaskParameter(string path, ImageSource source)
        {
            Path = path;
            Source = source;
            Transformations = new List<ITransformation>();
        }

        public string Path { get; private set; }

        public ImageSource Source { get; private set; }

        public int DownSampleWidth { get; private set; }

        public int DownSampleHeight { get; private set; }

        public List<ITransformation> Transformations { get; private set; }

        public bool TransformPlaceholdersEnabled { get; private set; }

        public string LoadingPlaceholderPath { get; private set; }

        public ImageSource LoadingPlaceholderSource { get; private set; }

        public string ErrorPlaceholderPath { get; private set; }

        public ImageSource ErrorPlaceholderSource { get; private set; }

        public TaskParameter DownSample(int width = 0, int height = 0, bool allowUpscale = false)
        {
            DownSampleWidth = width;
            DownSampleHeight = height;
            return this;
        }

        public TaskParameter Transform(ITransformation transformation)
        {
            if (transformation != null)
            {
                Transformations.Add(transformation);
            }
            return this;
        }

        public TaskParameter TransformPlaceholders(bool transform = true)
        {
            TransformPlaceholdersEnabled = transform;
            return this;
        }

        public TaskParameter LoadingPlaceholder(string path, ImageSource source = ImageSource.Filepath)
        {
            LoadingPlaceholderPath = path;
            LoadingPlaceholderSource = source;
            return this;
        }

        public TaskParameter ErrorPlaceholder(string path, ImageSource source = ImageSource.Filepath)
        {
            ErrorPlaceholderPath = path;
            ErrorPlaceholderSource = source;
            return this;
        }
    }
}

namespace FFImageLoading.Drawables
{
    /// <summary>
    /// A loaded image. The stand-in records the path and source it stands for.
    /// </summary>
    public class SelfDisposingBitmapDrawable : Android.Graphics.Drawables.BitmapDrawable
    {
        public SelfDisposingBitmapDrawable(Android.Content.Res.Resources resources, Bitmap bitmap) : base(resources, bitmap)
        {
        }

        public string Path { get; set; }

        public ImageSource Source { get; set; }

        /// <summary>
        /// A blank image of the task's down-sample size (1 x 1 when none is set).
        /// </summary>
        public static SelfDisposingBitmapDrawable CreateBlank(string path, ImageSource source, TaskParameter parameters)
        {
            int width = Math.Max(1, parameters.DownSampleWidth);
            int height = Math.Max(1, parameters.DownSampleHeight > 0 ? parameters.DownSampleHeight : width);
            Bitmap bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            return new SelfDisposingBitmapDrawable(Android.App.Application.Context?.Resources, bitmap)
            {
                Path = path,
                Source = source
            };
        }
    }
}

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// Crops the image to a circle with a coloured border (recorded only).
    /// </summary>
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
        public CircleTransformation(double borderSize, string borderHexColor)
        {
            BorderSize = borderSize;
            BorderHexColor = borderHexColor;
        }

        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }

        public string Key
        {
            get { return string.Format("CircleTransformation,borderSize={0},borderHexColor={1}", BorderSize, BorderHexColor); }
        }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public Configuration()
        {
            DiskCacheDuration = TimeSpan.FromDays(30);
            FadeAnimationEnabled = true;
            FadeAnimationForCachedImages = true;
            BitmapOptimizations = true;
        }

        /// <summary>
        /// The client the host fetches URLs with.
        /// </summary>
        public HttpClient HttpClient { get; set; }

        public TimeSpan DiskCacheDuration { get; set; }

        public bool FadeAnimationEnabled { get; set; }

        public bool FadeAnimationForCachedImages { get; set; }

        public bool BitmapOptimizations { get; set; }
    }
}
