<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Error</title><link rel="stylesheet" href="/lib/bootstrap/css/bootstrap.min.css" /></head>
<body>
    <div class="container">
        <h3>An error occurred</h3>
        <p>Something went wrong while handling your request. It has been logged.</p>
        <p><a href="/">Back to the surgical notes</a></p>
    </div>
</body>
</html>
