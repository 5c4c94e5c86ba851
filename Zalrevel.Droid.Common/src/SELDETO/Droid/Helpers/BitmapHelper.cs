/*
 * Decodes drawable resources into bitmaps, backing off when memory runs out, and frees bitmaps
 * while printing Java heap usage. DecodeResource retries with a coarser sample size after each
 * OutOfMemoryError. ReleaseBitmap frees a bitmap, then calls PrintMemoryUsage to show the heap
 * afterwards.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Java.Lang;

namespace SELDETO.Droid.Helpers
{
    public class BitmapHelper
    {
        public static Bitmap DecodeResource(Resources res, int id)
        {
            Bitmap bitmap = null;
            var options = new BitmapFactory.Options();
            // Sample size N makes the decoder keep every Nth pixel in both directions; for example
            // 4 turns a 2000x1600 resource into a 500x400 bitmap, about a sixteenth of the memory.
            options.InSampleSize = 1;
            // Gives up after sample size 32; if every attempt fails, bitmap stays null and null is
            // returned.
            while (options.InSampleSize <= 32)
            {
                try
                {
                    bitmap = BitmapFactory.DecodeResource(res, id, options);
                    Log.Info("Successfull decode sampleSize", "Decoded successfully for (" + res.GetResourceName(id) + ") sampleSize: " + options.InSampleSize);
                }
                catch (OutOfMemoryError)
                {
                    if (bitmap != null)
                    {
                        bitmap.Recycle();
                        bitmap.Dispose();
                        bitmap = null;
                    }

                    GC.Collect();
                    Log.Error("Error decode sampleSize", "outOfMemoryError while reading file for (" + res.GetResourceName(id) + ") sampleSize " + options.InSampleSize + " retrying with higher value");
                    options.InSampleSize++;
                    continue;
                }

                // Reached only when no OutOfMemoryError was thrown, so a null result from the
                // decoder also ends the loop.
                break;
            }
            return bitmap;
        }

        public static void ReleaseBitmap(Bitmap bitmap)
        {
            // Recycle frees the pixel data and Dispose the managed peer; the caller must not use
            // the bitmap afterwards, and a null argument throws.
            bitmap.Recycle();
            bitmap.Dispose();
            bitmap = null;
            PrintMemoryUsage();
        }

        public static void PrintMemoryUsage()
        {
            var Units = 1024f * 1024f; //convert to MB

            var runtime = Runtime.GetRuntime();

            Console.WriteLine("------------------------");
            Console.WriteLine("Memory usage :");
            // Used memory is the allocated Java heap minus its free part, printed as fractional
            // megabytes, so 52428800 bytes shows as 50.
            Console.WriteLine("Used Memory:" + ((runtime.TotalMemory() - runtime.FreeMemory()) / Units));
            Console.WriteLine("Free Memory:" + (runtime.FreeMemory() / Units));
            Console.WriteLine("Total Memory:" + (runtime.TotalMemory() / Units));
            Console.WriteLine("Max Memory:" + (runtime.MaxMemory() / Units));
            Console.WriteLine("------------------------");
        }
    }
}
