/* Stand-in for the native CBFS Storage library (cbfsstorage): being written. */
